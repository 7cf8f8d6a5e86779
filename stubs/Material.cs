// Stand-in for Material Components for Android (Xamarin.Google.Android.Material, the text field):
// plain, keeps what is set, no drawing. Child 0 is the input frame that takes the EditText, child 1
// the indicator area for error and helper text.
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        private readonly FrameLayout inputFrame;

        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            inputFrame = new FrameLayout(context);
            base.AddView(inputFrame, -1, new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
            base.AddView(new LinearLayout(context), -1, new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
        }

        public EditText EditText { get; private set; }
        public string Hint { get; set; }
        public bool ErrorEnabled { get; set; }
        public bool HelperTextEnabled { get; set; }
        public string Error { get; set; }
        public string HelperText { get; set; }

        // Stand-in: the colour list given to SetHelperTextColor.
        public ColorStateList HelperTextColor { get; private set; }

        public void SetHelperTextColor(ColorStateList textColors) => HelperTextColor = textColors;

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            if (child is EditText editText)
            {
                EditText = editText;
                inputFrame.AddView(child, @params);
                return;
            }

            base.AddView(child, index, @params);
        }
    }
}
