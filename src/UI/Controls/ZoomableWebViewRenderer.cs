/*
 * An Android WebView renderer that turns on pinch zoom with hidden on-screen zoom buttons, a wide
 * viewport and overview mode. These settings are reapplied on every element property change once
 * the native WebView exists, before base handling runs.
 */
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace XamExCommon.Droid.UI.Controls
{
    public class ZoomableWebViewRenderer : WebViewRenderer
    {
        public ZoomableWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.Control != null)
            {
                this.Control.Settings.BuiltInZoomControls = true;
                this.Control.Settings.DisplayZoomControls = false;
                this.Control.Settings.SetSupportZoom(true);
                this.Control.Settings.UseWideViewPort = true;
                this.Control.Settings.LoadWithOverviewMode = true;
            }

            base.OnElementPropertyChanged(sender, e);
        }
    }
}
