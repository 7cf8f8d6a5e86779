/*
 * Renders an HTML-formatted label as a selectable TextView inside a FrameLayout. The native layout
 * is built once on the first element change. A synthetic HtmlText change then pushes the text,
 * gravity, font size and link handling into the TextView, and later FontSize changes update only
 * the size. Measuring keeps the width constraint but turns the height into an unspecified spec, so
 * the label can report its full wrapped height.
 */
using System.ComponentModel;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Java.Lang;
using XamExCommon.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TextAlignment = Xamarin.Forms.TextAlignment;

namespace XamExCommon.Droid.UI.Controls
{
    public class HtmlLabelRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<HtmlLabel, FrameLayout>
    {
        private TextView label;

        public HtmlLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<HtmlLabel> e)
        {
            // Build only when no native control exists yet, so a renderer reused for a new element
            // keeps the same TextView.
            if (Control == null)
            {
                var layout = new FrameLayout(Context);

                label = new TextView(Context);
                label.SetTextIsSelectable(true);

                // Full width, with the height wrapping the text.
                layout.AddView(label, new FrameLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));

                SetNativeControl(layout);
            }

            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Runs the HtmlText branch by hand so a fresh element shows its content without
                // waiting for a real property change.
                OnElementPropertyChanged(this, new PropertyChangedEventArgs(HtmlLabel.HtmlTextProperty.PropertyName));
            }
        }

        public override SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
        {
            if (Control == null)
            {
                return base.GetDesiredSize(widthConstraint, heightConstraint);
            }

            // The height keeps only its size bits and gets Unspecified mode, which lets the text
            // grow past the offered height.
            Control.Measure(
                widthConstraint,
                MakeMeasureSpec(GetMeasureSpecSize(heightConstraint), MeasureSpecMode.Unspecified)
            );
            
            return new SizeRequest(
                new Size(Control.MeasuredWidth, Control.MeasuredHeight),
                MinimumSize()
            );
        }

        private int MakeMeasureSpec(int size, MeasureSpecMode mode)
        {
            // Packs a size with a mode by adding them; with Unspecified, whose value is zero, the
            // result is just the size.
            return size + (int)mode;
        }

        private int GetMeasureSpecSize(int measureSpec)
        {
            // Clears the top two bits, where Android keeps the mode, leaving only the size.
            return measureSpec & ~(3 << 30);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == HtmlLabel.HtmlTextProperty.PropertyName)
            {
                // A null HtmlText leaves the previous text in place, while gravity, size and links
                // are still reapplied.
                if (Element.HtmlText != null)
                {
                    label.TextFormatted = Html.FromHtml(Element.HtmlText);
                }

                label.Gravity = GetGravity();
                label.TextSize = (float) Element.FontSize;
                // Makes links in the parsed HTML tappable.
                label.MovementMethod = LinkMovementMethod.Instance;

                // Asks Forms to remeasure, since new text can change the label's size.
                Element.Invalidate();
            }

            if (e.PropertyName == HtmlLabel.FontSizeProperty.PropertyName)
            {
                label.TextSize = (float)Element.FontSize;
            }
        }

        private GravityFlags GetGravity()
        {
            // Justified and any other alignment fall back to left.
            switch (Element.TextAlignment)
            {
                case TextAlignment.Start:
                    return GravityFlags.Left;
                case TextAlignment.Center:
                    return GravityFlags.Center;
                case TextAlignment.End:
                    return GravityFlags.Right;
                default:
                    return GravityFlags.Left;
            }
        }
    }
}
