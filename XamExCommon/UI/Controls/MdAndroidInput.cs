using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A Material text field with a floating hint, an error (or example) text and the colours of
    /// its underline; the platform reports typed text and focus back through TextChanged and
    /// FocusChanged.
    /// </summary>
    public class MdAndroidInput : View
    {
        public static readonly BindableProperty HintProperty = BindableProperty.Create(
            nameof(Hint), typeof(string), typeof(MdAndroidInput));

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(MdAndroidInput), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(
            nameof(ErrorText), typeof(string), typeof(MdAndroidInput));

        public static readonly BindableProperty ErrorColorProperty = BindableProperty.Create(
            nameof(ErrorColor), typeof(Color), typeof(MdAndroidInput), Color.Red);

        public static readonly BindableProperty ErrorIsExampleProperty = BindableProperty.Create(
            nameof(ErrorIsExample), typeof(bool), typeof(MdAndroidInput), false);

        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(
            nameof(IsPassword), typeof(bool), typeof(MdAndroidInput), false);

        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(
            nameof(Keyboard), typeof(Keyboard), typeof(MdAndroidInput), Keyboard.Default);

        public static readonly BindableProperty ColorControllNormalProperty = BindableProperty.Create(
            nameof(ColorControllNormal), typeof(Color), typeof(MdAndroidInput), Color.Gray);

        public static readonly BindableProperty ColorControllActivatedProperty = BindableProperty.Create(
            nameof(ColorControllActivated), typeof(Color), typeof(MdAndroidInput), Color.Black);

        public string Hint
        {
            get { return (string)GetValue(HintProperty); }
            set { SetValue(HintProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string ErrorText
        {
            get { return (string)GetValue(ErrorTextProperty); }
            set { SetValue(ErrorTextProperty, value); }
        }

        public Color ErrorColor
        {
            get { return (Color)GetValue(ErrorColorProperty); }
            set { SetValue(ErrorColorProperty, value); }
        }

        public bool ErrorIsExample
        {
            get { return (bool)GetValue(ErrorIsExampleProperty); }
            set { SetValue(ErrorIsExampleProperty, value); }
        }

        public bool IsPassword
        {
            get { return (bool)GetValue(IsPasswordProperty); }
            set { SetValue(IsPasswordProperty, value); }
        }

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        public Color ColorControllNormal
        {
            get { return (Color)GetValue(ColorControllNormalProperty); }
            set { SetValue(ColorControllNormalProperty, value); }
        }

        public Color ColorControllActivated
        {
            get { return (Color)GetValue(ColorControllActivatedProperty); }
            set { SetValue(ColorControllActivatedProperty, value); }
        }

        public void TextChanged(string text)
        {
            Text = text;
        }

        public void FocusChanged(bool hasFocus)
        {
            SetValue(IsFocusedPropertyKey, hasFocus);
        }
    }
}
