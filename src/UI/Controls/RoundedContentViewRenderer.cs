/*
 * Draws a RoundedContentView on Android as a GradientDrawable background with rounded corners, a
 * fill color and a border, plus native elevation on Lollipop and later. The background is rebuilt
 * when an element attaches and when any of the five styling properties changes. The element's
 * BordersUpdated event only forces a redraw.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using XamExCommon.UI.Controls;

namespace XamExCommon.Droid.UI.Controls
{
    public class RoundedContentViewRenderer : VisualElementRenderer<RoundedContentView>
    {
        public RoundedContentViewRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<RoundedContentView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                UpdateDrawable();
            }

            if (e.OldElement != null)
            {
                e.OldElement.BordersUpdated -= OnBorderPropertyChanged;
            }

            if (e.NewElement != null)
            {
                // Layout views skip drawing by default; clearing that flag lets the Invalidate
                // triggered by BordersUpdated actually redraw this view.
                SetWillNotDraw(false);
                e.NewElement.BordersUpdated += OnBorderPropertyChanged;
            }
        }

        protected void OnBorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Invalidate();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == nameof(RoundedContentView.CornerRadius)
                || e.PropertyName == nameof(RoundedContentView.FillColor)
                || e.PropertyName == nameof(RoundedContentView.BorderColor)
                || e.PropertyName == nameof(RoundedContentView.BorderWidth)
                || e.PropertyName == nameof(RoundedContentView.Elevation))
            {
                UpdateDrawable();
            }
        }

        void UpdateDrawable()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Elevation = Element.Elevation;
            }
            Background = MakeBackground(Element.CornerRadius, Element.FillColor.ToAndroid(), Element.BorderColor.ToAndroid(), Element.BorderWidth);
        }
        /// <summary>
        /// Radius and border width are in device-independent units and are converted to pixels. The
        /// width is truncated to an int, so 0.4 at density 2.0 becomes 0.8 and then a 0 px stroke
        /// that draws no border.
        /// </summary>
        Drawable MakeBackground(float radius, Color fillColor, Color outlineColor, float outlineWidth)
        {
            var backgroundGradientDrawable = new GradientDrawable();

            backgroundGradientDrawable.SetCornerRadius(Context.ToPixels(radius));
            backgroundGradientDrawable.SetColor(fillColor);
            backgroundGradientDrawable.SetStroke((int)Context.ToPixels(outlineWidth), outlineColor);

            return backgroundGradientDrawable;
        }
    }
}
