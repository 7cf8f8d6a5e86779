/*
 * Raises a long-press on a shared stack layout by feeding every touch and generic-motion event on
 * the native view into a GestureDetector. The detector's listener holds the renderer and calls
 * back into it, and the renderer forwards the call to the element. The handlers move from the old
 * element to the new one on each element change.
 */
using Android.Content;
using Android.Views;
using XamExCommon.UI.Controls;
using Xamarin.Forms.Platform.Android;

namespace XamExCommon.Droid.UI.Controls
{
    /**
     * The simple GenericMotion approach is not clickable and left and right should be handle
     */
    public class LongTapStackLayoutRenderer : VisualElementRenderer<LongTapStackLayout>
    {
        /// <summary>
        /// The listener and detector are built once in the constructor and kept for the renderer's
        /// life.
        /// </summary>
        readonly StackLayoutLongTapListener listener;
        readonly GestureDetector detector;

        public LongTapStackLayoutRenderer(Context context) : base(context)
        {
            listener = new StackLayoutLongTapListener(this);
            detector = new GestureDetector(context, listener);
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<LongTapStackLayout> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                GenericMotion -= HandleGenericMotion;
                Touch -= HandleTouch;
            }

            if (e.NewElement != null)
            {
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;
            }
        }

        void HandleTouch(object sender, TouchEventArgs e)
        {
            detector.OnTouchEvent(e.Event);
        }

        void HandleGenericMotion(object sender, GenericMotionEventArgs e)
        {
            detector.OnTouchEvent(e.Event);
        }

        /// <summary>
        /// Always intercepting keeps child views from taking touches, so every gesture reaches this
        /// view's Touch handler and the detector.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return true;
        }

        internal void OnLongPress()
        {
            Element.OnLongPressDetected();
        }
    }

    /**
     * Handler for interpret onTouchEvent and GenericMotion
     */
    public class StackLayoutLongTapListener : GestureDetector.SimpleOnGestureListener
    {
        public LongTapStackLayoutRenderer LongTapStackLayoutRenderer { get; }

        public StackLayoutLongTapListener(LongTapStackLayoutRenderer renderer)
        {
            this.LongTapStackLayoutRenderer = renderer;
        }

        public override void OnLongPress(MotionEvent e)
        {
            base.OnLongPress(e);

            // Forwards to the renderer, which reports to the current Forms element.
            LongTapStackLayoutRenderer.OnLongPress();
        }
    }
}
