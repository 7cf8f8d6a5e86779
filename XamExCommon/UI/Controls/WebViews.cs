using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A web view for payment pages, which open their own windows.
    /// </summary>
    public class PaymentSystemWebView : WebView
    {
    }

    /// <summary>
    /// A web view that can be zoomed.
    /// </summary>
    public class ZoomableWebView : WebView
    {
    }
}
