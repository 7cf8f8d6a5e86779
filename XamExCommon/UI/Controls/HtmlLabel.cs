using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A label that shows formatted HTML text.
    /// </summary>
    public class HtmlLabel : View
    {
        public static readonly BindableProperty HtmlTextProperty = BindableProperty.Create(
            nameof(HtmlText), typeof(string), typeof(HtmlLabel));

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            nameof(FontSize), typeof(double), typeof(HtmlLabel), 14d);

        public static readonly BindableProperty TextAlignmentProperty = BindableProperty.Create(
            nameof(TextAlignment), typeof(TextAlignment), typeof(HtmlLabel), TextAlignment.Start);

        public string HtmlText
        {
            get { return (string)GetValue(HtmlTextProperty); }
            set { SetValue(HtmlTextProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Asks the layout to measure the label again after its text changed on the platform.
        /// </summary>
        public void Invalidate()
        {
            InvalidateMeasure();
        }
    }
}
