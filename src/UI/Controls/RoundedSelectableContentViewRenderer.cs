/*
 * Renders a RoundedSelectableContentView on Android as a tappable rounded surface. It uses a
 * bordered rounded background with a touch ripple on Lollipop and later, or a pressed-state
 * overlay on older versions. Native clicks call the element's OnItemTappedOnce while the element
 * is enabled. Every touch event is copied and kept, so that when the element raises Clicked the
 * renderer can feed a synthetic Up event through base touch handling to clear a pending press.
 * Styling properties rebuild the background, and BordersUpdated forces a redraw.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Content.Res;
using XamExCommon.UI.Controls;
using Xamarin.Forms.Platform.Android;

namespace XamExCommon.Droid.UI.Controls
{
    public class RoundedSelectableContentViewRenderer : VisualElementRenderer<RoundedSelectableContentView>
    {
        public RoundedSelectableContentViewRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<RoundedSelectableContentView> e)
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
                SetWillNotDraw(false);
                e.NewElement.BordersUpdated += OnBorderPropertyChanged;
            }

            // The click handler is attached here only on first attach with an enabled element;
            // later Enabled changes go through OnElementPropertyChanged. Removing it before adding
            // keeps it from being registered twice.
            if (e.NewElement != null && e.OldElement == null && e.NewElement.Enabled)
            {
                Click -= RoundedSelectableContentViewRenderer_Click;
                Click += RoundedSelectableContentViewRenderer_Click;
            }

            if (e.NewElement != null)
                e.NewElement.Clicked += Element_Clicked;
            if (e.OldElement != null)
                e.OldElement.Clicked -= Element_Clicked;
        }

        private void RoundedSelectableContentViewRenderer_Click(object sender, EventArgs e)
        {
            Element.OnItemTappedOnce();
        }

        protected void OnBorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Invalidate();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == nameof(RoundedSelectableContentView.CornerRadius)
                || e.PropertyName == nameof(RoundedSelectableContentView.FillColor)
                || e.PropertyName == nameof(RoundedSelectableContentView.BorderColor)
                || e.PropertyName == nameof(RoundedSelectableContentView.BorderWidth)
                || e.PropertyName == nameof(RoundedSelectableContentView.Elevation))
            {
                UpdateDrawable();
            }
            // Enabled toggles the native click handler, so taps on a disabled element no longer
            // reach OnItemTappedOnce. Remove-then-add keeps a single registration however often
            // Enabled turns true.
            if (e.PropertyName == nameof(RoundedSelectableContentView.Enabled))
            {
                if (Element.Enabled)
                {
                    Click -= RoundedSelectableContentViewRenderer_Click;
                    Click += RoundedSelectableContentViewRenderer_Click;
                }
                else
                {
                    Click -= RoundedSelectableContentViewRenderer_Click;
                }
            }
        }

        MotionEvent lastEvent;
        MotionEventActions lastAction;

        /// <summary>
        /// Keeps a private copy of each event because the framework reuses the one it passes in.
        /// The previous copy is recycled first so pooled events go back to the pool.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            lastEvent?.Recycle();
            lastEvent = MotionEvent.Obtain(e);
            lastAction = e.Action;

            return base.OnTouchEvent(e);
        }

        private void Element_Clicked(object sender, EventArgs e)
        {
            // This fixes a weird Android bug where the last touch event is sometimes still being fired after a Clicked event
            // Fire an "UP" touch event so that buttons are in a reset state when the user clicks on them.
            if (lastEvent != null && lastAction != MotionEventActions.Up && lastAction != MotionEventActions.Cancel)
            {
                // The synthetic event copies the last event's position and timing with only the
                // action changed. It is recycled after use because Obtain takes it from a pool.
                var upEvent = MotionEvent.Obtain(lastEvent);
                upEvent.Action = MotionEventActions.Up;

                base.OnTouchEvent(upEvent);
                upEvent.Recycle();
            }
        }

        const int selectableItemBackground = 2130772094;
        void UpdateDrawable()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Elevation = Element.Elevation;
                // The ripple color is black at alpha 127 of 255, about half opacity. With no mask
                // layer, the ripple is limited to the shape of the rounded background it wraps.
                Background = new RippleDrawable(
                    ColorStateList.ValueOf(Color.Argb(127, 0, 0, 0)),
                    MakeBackground(Element.CornerRadius, Element.FillColor.ToAndroid(), Element.BorderColor.ToAndroid(), Element.BorderWidth), null);
            }
            else  // Preserve backwards compatibility with ripple drawables
            {
                // The pressed state layers the rounded background under a translucent black
                // overlay with the same radius. The empty state set added after it matches every
                // other state, so it must stay last.
                var background = new LayerDrawable(new[] { MakeBackground(Element.CornerRadius, Element.FillColor.ToAndroid(), Element.BorderColor.ToAndroid(), Element.BorderWidth), MakeForeground(Element.CornerRadius) });

                var stateListDrawable = new StateListDrawable();
                stateListDrawable.AddState(new[] { Android.Resource.Attribute.StatePressed }, background);
                stateListDrawable.AddState(new int[] { }, MakeBackground(Element.CornerRadius, Element.FillColor.ToAndroid(), Element.BorderColor.ToAndroid(), Element.BorderWidth));
                Background = stateListDrawable;
            }
        }

        Drawable MakeBackground(float radius, Color fillColor, Color outlineColor, float outlineWidth)
        {
            var backgroundGradientDrawable = new GradientDrawable();

            backgroundGradientDrawable.SetCornerRadius(Context.ToPixels(radius));
            backgroundGradientDrawable.SetColor(fillColor);
            backgroundGradientDrawable.SetStroke((int)Context.ToPixels(outlineWidth), outlineColor);

            return backgroundGradientDrawable;
        }

        /// <summary>
        /// The overlay shape has only the corner radius and a half-transparent fill, with no
        /// stroke, so it darkens the background without adding a second border.
        /// </summary>
        Drawable MakeForeground(float radius)
        {
            var foregroundGradientDrawable = new GradientDrawable();

            foregroundGradientDrawable.SetCornerRadius(Context.ToPixels(radius));

            foregroundGradientDrawable.SetColor(Color.Argb(127, 0, 0, 0));

            return foregroundGradientDrawable;
        }
    }
}
