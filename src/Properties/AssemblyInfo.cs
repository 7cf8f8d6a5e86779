using Xamarin.Forms;
using XamExCommon.Droid.UI;
using XamExCommon.Droid.UI.Controls;
using XamExCommon.UI.Controls;

[assembly: ExportRenderer(typeof(HtmlLabel), typeof(HtmlLabelRenderer))]
[assembly: ExportRenderer(typeof(LongTapStackLayout), typeof(LongTapStackLayoutRenderer))]
[assembly: ExportRenderer(typeof(MdButton), typeof(MdButtonRenderer))]
[assembly: ExportRenderer(typeof(PaymentSystemWebView), typeof(PaymentSystemWebViewRenderer))]
[assembly: ExportRenderer(typeof(ZoomableWebView), typeof(ZoomableWebViewRenderer))]
[assembly: ExportRenderer(typeof(RoundedContentView), typeof(RoundedContentViewRenderer))]
[assembly: ExportRenderer(typeof(RoundedSelectableContentView), typeof(RoundedSelectableContentViewRenderer))]
[assembly: ExportRenderer(typeof(SelectableContentView), typeof(SelectableContentViewRenderer))]
[assembly: ExportRenderer(typeof(ListView), typeof(SafelyDetachableListViewRenderer))]
[assembly: ExportRenderer(typeof(NavigationPage), typeof(SafelyDetachableNavigationRenderer))]

[assembly: ResolutionGroupName("XamExCommon")]
[assembly: ExportEffect(typeof(MaterialShadowEffect), "MaterialShadowEffect")]
[assembly: ExportEffect(typeof(MaterialTouchRippleEffect), "MaterialTouchRippleEffect")]
