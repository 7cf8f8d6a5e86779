/*
 * Keeps a Forms navigation page renderer from failing around window attach and detach. Detaching
 * is skipped when the renderer no longer has an element, and an ObjectDisposedException thrown
 * while attaching is swallowed.
 */
using System;
using Android.Content;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace XamExCommon.Droid.UI
{
    /**
     * https://github.com/xamarin/Xamarin.Forms/issues/11164
     */
    class SafelyDetachableNavigationRenderer : NavigationPageRenderer
    {
        public SafelyDetachableNavigationRenderer(Context context) : base(context)
        {
        }

        protected override void OnDetachedFromWindow()
        {
            if (Element == null)
            {
                return;
            }

            base.OnDetachedFromWindow();
        }

        protected override void OnAttachedToWindow()
        {
            try
            {
                base.OnAttachedToWindow();
            }
            catch (ObjectDisposedException)
            {

            }
        }
    }
}
