/*
 * Renders the masked input element on Android as a Material TextInputLayout, inflated from a
 * layout that a subclass supplies, with a MaskedEditText inside it. When an element attaches, the
 * renderer copies the hint, keyboard, mask, text, error and colors onto the native views and
 * subscribes to edit-text and mask events. When the element detaches, those subscriptions are
 * removed. Typed text and focus flow from the edit text up to the element, while property changes
 * and mask events flow down through small setters. CreateNativeControl must run first, because it
 * fills the textInputLayout and editText fields that the setters use.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.View;
using Google.Android.Material.TextField;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XamExCommon.UI.Controls;


namespace XamExCommon.Droid.UI.Controls.MaskedInput
{
    public abstract class MdAndroidMaskedInputRenderer : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<MdAndroidMaskedInput, TextInputLayout>
    {
        private TextInputLayout textInputLayout;
        private MaskedEditText editText;
        private Xamarin.Forms.Color errorColor;
        /// <summary>
        /// Holds the keyboard input type from before the first non-default keyboard or password
        /// setting. It stays null until then and is used to restore the plain type later.
        /// </summary>
        private InputTypes? originalInputType;

        protected MdAndroidMaskedInput mdAndroidMaskedInput;

        /// <summary>
        /// Subclasses return the layout resource to inflate. Its root must be a TextInputLayout
        /// whose EditText is a MaskedEditText, or the casts in CreateNativeControl throw.
        /// </summary>
        protected abstract int GetLayoutResource();

        public MdAndroidMaskedInputRenderer(Context context) : base(context)
        {
            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<MdAndroidMaskedInput> e)
        {
            if (e.OldElement != null)
            {
                e.OldElement.OnMaskChanged -= OnMaskChanged;

                this.editText.TextChanged -= EditText_TextChanged;
                this.editText.FocusChange -= EditText_FocusChange;
            }

            if (e.NewElement != null)
            {
                mdAndroidMaskedInput = e.NewElement;

                // The native views are created once, so a renderer reused for another element
                // keeps its inflated layout and only refreshes the values below.
                if (Control == null)
                {
                    CreateNativeControl();
                    SetNativeControl(textInputLayout);
                }

                textInputLayout.Hint = mdAndroidMaskedInput.Hint;
                textInputLayout.ErrorEnabled = true;

                SetKeyboardType(mdAndroidMaskedInput.Keyboard, mdAndroidMaskedInput.IsPassword);

                this.editText.TextChanged += EditText_TextChanged;
                this.editText.FocusChange += EditText_FocusChange;

                //subscribe
                e.NewElement.OnMaskChanged += OnMaskChanged;

                // Representation and MaskFill are set before Mask, so all mask settings are in
                // place before the text below is written.
                editText.Representation = mdAndroidMaskedInput.Representation;
                editText.MaskFill = mdAndroidMaskedInput.MaskFill;
                editText.Mask = mdAndroidMaskedInput.Mask;

                errorColor = mdAndroidMaskedInput.ErrorColor;

                // Writing the text here raises TextChanged, and the handler attached above passes
                // that text back to the element.
                editText.Text = mdAndroidMaskedInput.Text;
                SetError(mdAndroidMaskedInput.ErrorText);

                // Density converts dp to pixels. At density 2.0 the 5 dp top padding becomes 10
                // px, and the 3 dp and -12 dp margins become 6 px and -24 px; the int casts
                // truncate, so 5 dp at 1.5 gives 7 px.
                var density = this.Resources.DisplayMetrics.Density;

                // Assumes the TextInputLayout's second child is a ViewGroup using LinearLayout
                // parameters; any other child structure makes these casts throw.
                var frameLayout = (ViewGroup)textInputLayout.GetChildAt(1);
                var frameLayoutParams = (LinearLayout.LayoutParams)frameLayout.LayoutParameters;

                frameLayout.SetPadding(frameLayout.PaddingLeft, (int)(5 * density), frameLayout.PaddingRight, (int)(0 * density));
                frameLayout.LayoutParameters = frameLayoutParams;

                var editTextFrameLayoutParams = (LinearLayout.LayoutParams)((ViewGroup)editText.Parent).LayoutParameters;

                // A negative bottom margin shrinks the space the edit text's frame takes in its
                // parent, so whatever follows moves up by 12 dp.
                editTextFrameLayoutParams.SetMargins(0, (int)(3 * density), 0, (int)(-12 * density)); //int left, int top, int right, int bottom
                ((ViewGroup)editText.Parent).LayoutParameters = editTextFrameLayoutParams;
                
                SetEnabled(mdAndroidMaskedInput.IsEnabled);
                ReloadAndroidBackground();
            }
            base.OnElementChanged(e);
        }

        /// <summary>
        /// Mask settings reach the edit text through this event rather than through property
        /// changes, and they are applied in the same order as on attach.
        /// </summary>
        void OnMaskChanged(object sender, EventArgs e)
        {
            var newElement = (MdAndroidMaskedInput)sender;

            this.editText.Representation = newElement.Representation;
            this.editText.MaskFill = newElement.MaskFill;
            this.editText.Mask = newElement.Mask;
        }

        /// <summary>
        /// Sends the whole current text, not just the change, to the element on every edit,
        /// including edits made in code through SetText.
        /// </summary>
        void EditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            mdAndroidMaskedInput.TextChanged(this.editText.Text);
        }

        void EditText_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            mdAndroidMaskedInput.FocusChanged(e.HasFocus);
        }

        /// <summary>
        /// The comparison stops an unchanged value from being written back, which would raise
        /// TextChanged and send the same text to the element again.
        /// </summary>
        void SetText(string text)
        {
            if (this.editText.Text != text)
            {
                this.editText.Text = text;
            }
        }

        void SetHint(string hint)
        {
            this.textInputLayout.Hint = hint;
        }

        /// <summary>
        /// A Default keyboard without password restores the saved input type, or keeps the current
        /// type if none was saved. Otherwise the current type is saved once and then replaced. The
        /// checks run in order, so Telephone beats password, and password beats Numeric, Email and
        /// Chat; for example, Numeric with IsPassword true gives a text password field. Other
        /// keyboards still save the original type but leave it unchanged.
        /// </summary>
        void SetKeyboardType(Xamarin.Forms.Keyboard keyboard, bool isPassword)
        {
            if (keyboard == Keyboard.Default && !isPassword)
            {
                editText.InputType = originalInputType ?? editText.InputType;
            }
            else
            {
                if (!originalInputType.HasValue)
                {
                    originalInputType = editText.InputType;
                }

                if (keyboard == Keyboard.Telephone)
                {
                    editText.InputType = InputTypes.ClassPhone;
                }
                else if (isPassword)
                {
                    editText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                }
                else if (keyboard == Keyboard.Numeric)
                {
                    editText.InputType = InputTypes.ClassNumber;
                }
                else if (keyboard == Keyboard.Email)
                {
                    editText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
                }
                else if (keyboard == Keyboard.Chat)
                {
                    editText.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences | InputTypes.TextFlagMultiLine;
                    editText.Gravity = GravityFlags.Top;
                    editText.SetLines(5);
                }
            }
        }

        /// <summary>
        /// With ErrorIsExample set, the message appears as helper text tinted with the element's
        /// ErrorColor, and the error slot is cleared. Otherwise it appears as a normal error and
        /// the helper text is hidden.
        /// </summary>
        void SetError(string error)
        {
            if(mdAndroidMaskedInput.ErrorIsExample)
            {
                textInputLayout.ErrorEnabled = false;
                textInputLayout.HelperTextEnabled = true;
                textInputLayout.Error = null;
                textInputLayout.HelperText = error;
                textInputLayout.SetHelperTextColor(Android.Content.Res.ColorStateList.ValueOf(mdAndroidMaskedInput.ErrorColor.ToAndroid()));
            }
            else
            {
                textInputLayout.ErrorEnabled = true;
                textInputLayout.HelperTextEnabled = false;
                textInputLayout.Error = error;
            }
        }

        /// <summary>
        /// Makes the TextInputLayout fill this renderer: exact width, height capped at the
        /// renderer's height, and placed at 0,0 because child coordinates are relative to this
        /// view. For example, left 10 and right 310 give a width of 300.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);

            if (Control == null)
            {
                return;
            }

            var physicalHeight = bottom - top;

            var textInput = Control;

            textInput.Measure(MeasureSpec.MakeMeasureSpec(right - left, MeasureSpecMode.Exactly),
                       MeasureSpec.MakeMeasureSpec(physicalHeight, MeasureSpecMode.AtMost));

            textInput.Layout(0, 0, right - left, physicalHeight);
        }

        /// <summary>
        /// Only stores the color. SetError reads the tint from the element itself, so the helper
        /// text changes color the next time the error text is set.
        /// </summary>
        void SetErrorColor(Xamarin.Forms.Color color)
        {
            errorColor = color;
        }

        void SetEnabled(bool enabled)
        {
            this.editText.Enabled = enabled;
        }

        /// <summary>
        /// Tints the edit text's background with ColorControllActivated while focused and
        /// ColorControllNormal otherwise. The empty state set matches any state and the first
        /// matching entry wins, so it must stay last.
        /// </summary>
        void ReloadAndroidBackground()
        {
            ColorStateList colorStates = new ColorStateList(new int[][]
            {
                new int[]{ Android.Resource.Attribute.StateFocused },
                new int[]{} // Default
            },
            new Int32[]{
                mdAndroidMaskedInput.ColorControllActivated.ToAndroid().ToArgb(),
                mdAndroidMaskedInput.ColorControllNormal.ToAndroid().ToArgb() });

            ViewCompat.SetBackgroundTintList(editText, colorStates);
        }

        /// <summary>
        /// Inflating without a parent returns the layout's root view itself, which is then cast;
        /// the soft keyboard's Done action is set once here.
        /// </summary>
        protected override TextInputLayout CreateNativeControl()
        {
            var inflater = LayoutInflater.From(Context);
            var view = inflater.Inflate(GetLayoutResource(), null);
            textInputLayout = (TextInputLayout)view;
            editText = (MaskedEditText)textInputLayout.EditText;
            editText.ImeOptions = ImeAction.Done;
            
            return textInputLayout;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == nameof(MdAndroidMaskedInput.Hint))
            {
                SetHint(mdAndroidMaskedInput.Hint);
            }

            if (e.PropertyName == nameof(MdAndroidMaskedInput.Text))
            {
                SetText(mdAndroidMaskedInput.Text);
            }

            if (e.PropertyName == nameof(MdAndroidMaskedInput.ErrorText))
            {
                SetError(mdAndroidMaskedInput.ErrorText);
            }

            if (e.PropertyName == nameof(MdAndroidMaskedInput.ErrorColor))
            {
                SetErrorColor(mdAndroidMaskedInput.ErrorColor);
            }

            if (e.PropertyName == nameof(MdAndroidMaskedInput.IsPassword)
                || e.PropertyName == nameof(MdAndroidMaskedInput.Keyboard))
            {
                SetKeyboardType(mdAndroidMaskedInput.Keyboard, mdAndroidMaskedInput.IsPassword);
            }

            if (e.PropertyName == nameof(MdAndroidMaskedInput.IsEnabled))
            {
                SetEnabled(mdAndroidMaskedInput.IsEnabled);
            }

            if (e.PropertyName == nameof(MdAndroidMaskedInput.ColorControllNormal) || e.PropertyName == nameof(MdAndroidMaskedInput.ColorControllActivated))
            {
                ReloadAndroidBackground();
            }
        }
    }
}
