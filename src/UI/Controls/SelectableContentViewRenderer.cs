/*
 * Renders a SelectableContentView on Android as a flat, tappable surface. Its background color
 * shows a touch ripple on Lollipop and later, or a darker pressed state on older versions. Native
 * clicks call the element's OnItemTappedOnce. Each touch event is copied and kept so that, when
 * the element raises Clicked, a synthetic Up event passed to base touch handling clears a press
 * still pending. Only a BackgroundColor change rebuilds the background.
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
    public class SelectableContentViewRenderer : VisualElementRenderer<SelectableContentView>
    {
        public SelectableContentViewRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<SelectableContentView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
                UpdateDrawable();

            if (e.NewElement != null)
                e.NewElement.Clicked += Element_Clicked;
            if (e.OldElement != null)
                e.OldElement.Clicked -= Element_Clicked;

            // The click handler is attached on first attach whatever the element's enabled state;
            // removing it first keeps it from being registered twice.
            if (e.NewElement != null && e.OldElement == null)
            {
                Click -= SelectableContentViewRenderer_Click;
                Click += SelectableContentViewRenderer_Click;
            }
        }

        private void SelectableContentViewRenderer_Click(object sender, EventArgs e)
        {
            Element.OnItemTappedOnce();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == nameof(SelectableContentView.BackgroundColor))
                UpdateDrawable();
        }

        MotionEvent lastEvent;
        MotionEventActions lastAction;

        /// <summary>
        /// Stores a copy because the framework reuses the event it passes in, and recycles the old
        /// copy first.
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
                // Only the action of the copied last event changes; the copy is recycled once base
                // handling returns.
                var upEvent = MotionEvent.Obtain(lastEvent);
                upEvent.Action = MotionEventActions.Up;

                base.OnTouchEvent(upEvent);
                upEvent.Recycle();
            }
        }

        void UpdateDrawable()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // With a plain ColorDrawable as content and no mask, the ripple covers the view's
                // whole rectangle.
                Background = new RippleDrawable(
                    ColorStateList.ValueOf(Color.Argb(127, 0, 0, 0)),
                    MakeDrawable(Element.BackgroundColor.ToAndroid()), null);
            }
            else  // Preserve backwards compatibility with ripple drawables
            {
                // The pressed state stacks a half-transparent black layer over the background
                // color. The empty state set matches every other state and must come after it.
                var background = new LayerDrawable(new[] {
                    MakeDrawable(Element.BackgroundColor.ToAndroid()),
                    MakeDrawable(Color.Argb(127, 0, 0, 0))});

                var stateListDrawable = new StateListDrawable();
                stateListDrawable.AddState(new[] { Android.Resource.Attribute.StatePressed }, background);
                stateListDrawable.AddState(new int[] { }, MakeDrawable(Element.BackgroundColor.ToAndroid()));
                Background = stateListDrawable;
            }
        }

        Drawable MakeDrawable(Android.Graphics.Color color)
        {
            return new ColorDrawable(color);
        }
    }
}
