/*
 * Lets pages in a Forms WebView open popup windows from script. The renderer enables multiple
 * windows and script-opened windows, then installs a chrome client. For each new window request,
 * that client places a fresh child WebView over the main one and hands it back to the page through
 * the request message. The popup's own chrome client removes every child of the main view when the
 * popup closes, so at most one popup is shown at a time.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace XamExCommon.Droid.UI.Controls
{
    class PaymentSystemWebViewRenderer : WebViewRenderer
    {
        public PaymentSystemWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // Enable multiple windows
            this.Control.Settings.SetSupportMultipleWindows(true);

            // Allow window to be opened automatically from Javascript.
            this.Control.Settings.JavaScriptCanOpenWindowsAutomatically = true;

            // Set custom WVCC
            this.Control.SetWebChromeClient(new CustomWebChromeClient(this.Control, this.Context));
        }
    }

    class CustomWebChromeClient : WebChromeClient
    {
        private readonly global::Android.Webkit.WebView _webView;
        private readonly Context _context;

        public CustomWebChromeClient(global::Android.Webkit.WebView webView, Context context)
        {
            _webView = webView;
            _context = context;
        }

        /// <summary>
        /// Returning true tells WebView that a window was created and will be delivered through
        /// resultMsg.
        /// </summary>
        public override bool OnCreateWindow(global::Android.Webkit.WebView view, bool isDialog, bool isUserGesture, Message resultMsg)
        {
            // Remove old popup `WebView` if available
            _webView.RemoveAllViews();

            // The popup is a child view of the main WebView and is sized to fill it.
            var popup = new global::Android.Webkit.WebView(_context);

            // Settings
            popup.SetWebChromeClient(new CustomPopupWebChromeClient(_webView));

            popup.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            _webView.AddView(popup);

            popup.Settings.JavaScriptEnabled = true;

            // The message carries a WebViewTransport; setting its WebView and sending the message
            // connects the new window to the page that asked for it.
            var transport = (global::Android.Webkit.WebView.WebViewTransport)resultMsg.Obj;
            transport.WebView = popup;
            resultMsg.SendToTarget();

            return true;
        }
    }

    class CustomPopupWebChromeClient : WebChromeClient
    {
        private readonly global::Android.Webkit.WebView _webView;

        public CustomPopupWebChromeClient(global::Android.Webkit.WebView webView)
        {
            _webView = webView;
        }

        /// <summary>
        /// Any close request clears all children of the main view, which includes the popup.
        /// </summary>
        public override void OnCloseWindow(global::Android.Webkit.WebView window)
        {
            base.OnCloseWindow(window);

            // Remove the popup window
            _webView.RemoveAllViews();
        }
    }
}
