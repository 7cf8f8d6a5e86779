/*
 * Renders a shared material text input as an inflated TextInputLayout whose EditText holds the
 * text. On element change, the native layout is created once. Hint, keyboard type, text, error,
 * enabled state and focus tint are then copied from the element, and native text and focus events
 * are forwarded back to it. Later property changes are routed by property name to a setter for
 * just that property. Subclasses supply the layout resource, which must inflate to a
 * TextInputLayout that contains an EditText.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using System.ComponentModel;
using Xamarin.Forms;
using Google.Android.Material.TextField;
using AndroidX.Core.View;
using Android.Graphics;
using Android.Content.Res;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using XamExCommon.UI.Controls;

/**
* Android example with TextInputLayout https://github.com/material-components/material-components-android/tree/master/docs/components/TextField
* and API https://developer.android.com/reference/com/google/android/material/textfield/TextInputLayout
* TextInputLayout is a default wrapper for EditText. It provides floting Hint and ErrorText
*/
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;

namespace XamlExCommon.Droid.UI.Controls
{
    /**
     * I was trying to extend this class for others Inputs such das Email or Password. Add all main methods from MdAndroidInput to abstract class for reuse.
     * Essential are main methods => Init (Events and basic properties).
     *                            => Reload ColorControllNormal/ColorControlActivated
     *                            => OnElementPropertyChanged for handling with property inside XAML and added custom properties
     * 
     * If we want to add functions for specific controls we can add virtual methods and on specified controls
     * 
     * Example =>      public virtual void ReloadBackground() for child with reloadBackground and for specific controls add in some other way
     */
    public abstract class MdAndroidInputRenderer : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<MdAndroidInput, TextInputLayout>
    {
        /// <summary>
        /// Both fields are set by CreateNativeControl and reused for every later element.
        /// </summary>
        private TextInputLayout textInputLayout;
        private EditText editText;
        private Xamarin.Forms.Color errorColor;
        /// <summary>
        /// The EditText's input type before any special keyboard was applied, captured once so that
        /// Default can restore it.
        /// </summary>
        private InputTypes? originalInputType;

        protected XamExCommon.UI.Controls.MdAndroidInput mdAndroidInput;
        protected abstract int GetLayoutResource();

        public MdAndroidInputRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<MdAndroidInput> e)
        {
            // Detaches handlers from the previous element before reattaching them for the new one,
            // so each event is forwarded only once.
            if (e.OldElement != null)
            {
                editText.TextChanged -= EditText_TextChanged;
                editText.FocusChange -= EditText_FocusChange;
            }

            if (e.NewElement != null)
            {
                this.mdAndroidInput = e.NewElement;

                if (Control == null)
                {
                    // Called for its side effect of filling textInputLayout and editText; the
                    // returned layout is not used directly.
                    CreateNativeControl();
                    SetNativeControl(textInputLayout);
                }

                textInputLayout.Hint = mdAndroidInput.Hint;
                // ErrorEnabled is set here, and SetError below may switch it off again for
                // example-style errors.
                textInputLayout.ErrorEnabled = true;

                SetKeyboardType(mdAndroidInput.Keyboard, mdAndroidInput.IsPassword);

                editText.TextChanged += EditText_TextChanged;
                editText.FocusChange += EditText_FocusChange;

                errorColor = mdAndroidInput.ErrorColor;

                // Set after the TextChanged handler is attached, so the initial text is also
                // reported back to the element.
                editText.Text = mdAndroidInput.Text;
                SetError(mdAndroidInput.ErrorText);

                float density = Resources.DisplayMetrics.Density;

                // Relies on the layout's second child being the error area with LinearLayout
                // parameters; other layouts make these casts throw.
                ViewGroup errorFrame = (ViewGroup)textInputLayout.GetChildAt(1); 
                LinearLayout.LayoutParams errorViewFrameLayoutParams = (LinearLayout.LayoutParams)errorFrame.LayoutParameters;
                // Pads the error area 5dp at the top and 0 at the bottom; at density 2 the top
                // padding is 10 pixels.
                errorFrame.SetPadding(errorFrame.PaddingLeft, (int)(5 * density), errorFrame.PaddingRight, (int)(0 * density));
                errorFrame.LayoutParameters = errorViewFrameLayoutParams;

                LinearLayout.LayoutParams editTextFrameLayoutParams = (LinearLayout.LayoutParams)((ViewGroup)editText.Parent).LayoutParameters;
                // Moves the edit area 3dp down and lets the next view overlap it by 12dp; at
                // density 2 the margins are 6 and -24 pixels.
                editTextFrameLayoutParams.SetMargins(0, (int)(3 * density), 0, (int)(-12 * density));
                ((ViewGroup)editText.Parent).LayoutParameters = editTextFrameLayoutParams;

                SetEnabled(mdAndroidInput.IsEnabled);

                ReloadAndroidBackground();
            }

            // Base is called last, after the native control is set and configured.
            base.OnElementChanged(e);
        }

        private void EditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Every native text change is pushed to the element, including changes made by
            // SetText.
            this.mdAndroidInput.TextChanged(editText.Text);
        }

        private void EditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            this.mdAndroidInput.FocusChanged(e.HasFocus);
        }

        private void SetText(string text)
        {
            // Skips equal text, so a change that came from the EditText is not written back to it.
            if (editText.Text != text)
            {
                editText.Text = text;
            }
        }

        private void SetHint(string hint)
        {
            textInputLayout.Hint = hint;
        }

        private void SetKeyboardType(Keyboard keyboard, bool isPassword)
        {
            // Default without password restores the remembered input type, or keeps the current
            // one if none was ever saved.
            if (keyboard == Keyboard.Default && !isPassword)
            {
                editText.InputType = originalInputType == null ? editText.InputType : originalInputType.GetValueOrDefault();
                return;
            }

            // Saved only on the first special keyboard, so switching between special types still
            // restores the original.
            if (!originalInputType.HasValue) {
                    originalInputType = editText.InputType;
            }

            // Telephone is checked before password, so a password field with a telephone keyboard
            // gets the phone class.
            if (keyboard == Keyboard.Telephone) {
                editText.InputType = InputTypes.ClassPhone;
            }
            else if (isPassword) {
                editText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            }
            else if (keyboard == Keyboard.Numeric) {
                editText.InputType = InputTypes.ClassNumber;
            }
            else if (keyboard == Keyboard.Email) {
                editText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            }
            else if (keyboard == Keyboard.Chat) {
                // Chat gives multi-line, sentence-capitalized text that starts at the top of five
                // lines.
                editText.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences | InputTypes.TextFlagMultiLine;
                editText.Gravity = GravityFlags.Top;
                editText.SetLines(5);
            }
        }

        private void SetError(string error)
        {  
            // Example-style errors show as helper text in the element's ErrorColor, with the real
            // error cleared. Otherwise the text shows as a normal error and helper text is turned
            // off.
            if (mdAndroidInput.ErrorIsExample)
            {
                textInputLayout.ErrorEnabled = false;
                textInputLayout.HelperTextEnabled = true;
                textInputLayout.Error = null;
                textInputLayout.HelperText = error;
                textInputLayout.SetHelperTextColor(ColorStateList.ValueOf(mdAndroidInput.ErrorColor.ToAndroid()));
            }
            else
            {
                textInputLayout.ErrorEnabled = true;
                textInputLayout.HelperTextEnabled = false;
                textInputLayout.Error = error;
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            if (Control == null)
            {
                return;
            }

            var textInput = Control;
            // Gives the control the exact width of this renderer's bounds and an unspecified
            // height, then places it at the renderer's origin.
            textInput.Measure(MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Unspecified));
            textInput.Layout(0, 0, r - l, b - t);
        }

        private void SetErrorColor(Xamarin.Forms.Color color)
        {
            errorColor = color;
        }

        private void SetEnabled(bool enabled)
        {
            editText.Enabled = enabled;
        }

        private void ReloadAndroidBackground()
        {
            int[] colors = { mdAndroidInput.ColorControllActivated.ToAndroid().ToArgb(),
                                mdAndroidInput.ColorControllNormal.ToAndroid().ToArgb()};
            // Android picks the first matching state set: focused uses the activated color, and
            // the empty set matches every other state and uses the normal color.
            var colorStates = new ColorStateList(new int[][] { new int[] { Android.Resource.Attribute.StateFocused, }, new int[] { } }, colors);

            ViewCompat.SetBackgroundTintList(editText, colorStates);
        }

        protected override TextInputLayout CreateNativeControl()
        {
            // Inflated without a parent, so the root layout parameters from the resource are not
            // applied here.
            textInputLayout = (TextInputLayout)LayoutInflater.From(Context).Inflate(GetLayoutResource(), null);
            editText = textInputLayout.EditText;
            // The soft keyboard shows the Done action for this field.
            editText.ImeOptions = Android.Views.InputMethods.ImeAction.Done;

            return textInputLayout;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each name is checked separately, and the setters read the current value from the
            // element, not from the event.
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == "Hint")
            {
                SetHint(mdAndroidInput.Hint);
            }
            if (e.PropertyName == "Text")
            {
                SetText(mdAndroidInput.Text);
            }
            if (e.PropertyName == "ErrorText")
            {
                SetError(mdAndroidInput.ErrorText);
            }
            if (e.PropertyName == "ErrorColor")
            {
                SetErrorColor(mdAndroidInput.ErrorColor);
            }
            if (e.PropertyName == "IsPassword" || e.PropertyName == "Keyboard")
            {
                SetKeyboardType(mdAndroidInput.Keyboard, mdAndroidInput.IsPassword);
            }
            if (e.PropertyName == "IsEnabled")
            {
                SetEnabled(mdAndroidInput.IsEnabled);
            }
            if (e.PropertyName == "ColorControllNormal" || e.PropertyName == "ColorControllActivated")
            {
                ReloadAndroidBackground();
            }
        }
    }
}
