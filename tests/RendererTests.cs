/*
 * Checks the Android renderers of the shared controls by creating each renderer for a Forms
 * element on the single activity from TestDevice and then reading the native view it builds. Most
 * tests change bindable properties after rendering and assert that the native view follows without
 * being rendered again. Touches are simulated by dispatching a down and an up MotionEvent whose
 * event times differ by the hold time. Some tests end by calling SetElement(null) to detach the
 * renderer from its element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using XamExCommon.UI;
using XamExCommon.UI.Controls;
using Xunit;
using AndroidSpecific = Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using AView = Android.Views.View;
using AWebView = Android.Webkit.WebView;
using Color = Xamarin.Forms.Color;

namespace XamExCommon.Droid.Tests
{
    public class RendererTests
    {
        [Fact]
        public void HtmlLabelShowsTheTextOfItsHtml()
        {
            var element = new HtmlLabel { HtmlText = "<b>Fish</b> &amp; chips", FontSize = 20, TextAlignment = TextAlignment.Center };
            IVisualElementRenderer renderer = Render(element);
            // The renderer's view holds a FrameLayout, and the TextView is that frame's first
            // child.
            var frame = (FrameLayout)((ViewGroup)renderer.View).GetChildAt(0);
            var label = (TextView)frame.GetChildAt(0);

            // The HTML is parsed, so the tags disappear and &amp; becomes a plain ampersand;
            // Center alignment becomes Center gravity and FontSize 20 arrives unchanged as
            // TextSize 20.
            Assert.Equal(("Fish & chips", GravityFlags.Center, 20f), (label.Text, label.Gravity, label.TextSize));
            // LinkMovementMethod lets links inside the parsed HTML respond to taps.
            Assert.Same(LinkMovementMethod.Instance, label.MovementMethod);
            // Width may be up to 1000 pixels but height at most 1; the asserts expect the frame's
            // measured width and the label's measured height, with a height above that 1-pixel
            // limit.
            Size size = renderer.GetDesiredSize(AView.MeasureSpec.MakeMeasureSpec(1000, MeasureSpecMode.AtMost), AView.MeasureSpec.MakeMeasureSpec(1, MeasureSpecMode.AtMost)).Request;
            Assert.Equal((frame.MeasuredWidth, label.MeasuredHeight), ((int)size.Width, (int)size.Height));
            Assert.True(size.Height > 1);

            // The new font size must reach the existing TextView with no new render.
            element.FontSize = 30;
            Assert.Equal(30f, label.TextSize);
            element.TextAlignment = TextAlignment.End;
            element.HtmlText = "<p>End</p>";
            // End alignment maps to Right gravity, and a paragraph tag still yields only its text.
            Assert.Equal(("End", GravityFlags.Right, 30f), (label.Text, label.Gravity, label.TextSize));
            element.TextAlignment = TextAlignment.Start;
            // Plain text with no tags is accepted as HTML, and Start alignment maps to Left
            // gravity.
            element.HtmlText = "Start";
            Assert.Equal(GravityFlags.Left, label.Gravity);
        }

        [Fact]
        public void LongTapStackLayoutReportsOnlyATouchHeldPastTheLongPressTime()
        {
            var element = new LongTapStackLayout();
            int presses = 0;
            // The handler counts every long press the element raises.
            element.LongPressDetected += (sender, e) => presses++;
            AView view = Render(element).View;

            // A 100 ms hold ends before the long-press timeout, so no event is raised.
            Tap(view, 100);
            Assert.Equal(0, presses);
            // A 600 ms hold passes the timeout, so exactly one event is raised.
            Tap(view, 600);
            Assert.Equal(1, presses);
        }

        [Fact]
        public void RoundedViewsDrawTheirRoundedBackgroundAndSelectableOnesTakeTapsWhileEnabled()
        {
            // Corner radius and border width are set in device-independent units, so the expected
            // pixel values are multiplied by this density.
            float density = TestDevice.Activity.Resources.DisplayMetrics.Density;
            Func<RoundedContentView, AView> renderAndChange = element =>
            {
                element.CornerRadius = 8;
                element.BorderWidth = 2;
                element.FillColor = Color.White;
                AView view = Render(element).View;
                // Each action changes one property, so every property has its own check on the
                // drawable.
                var changes = new Action[] { () => element.CornerRadius = 10, () => element.FillColor = Color.Blue, () => element.BorderColor = Color.Red, () => element.BorderWidth = 3, () => element.Elevation = 4 };
                // An empty action is put first so that the initial rendering is checked before any
                // change, giving six passes in all.
                foreach (Action change in changes.Prepend(() => { }))
                {
                    change();
                    var ripple = view.Background as RippleDrawable;
                    // Only the selectable variant wraps its shape in a RippleDrawable.
                    Assert.Equal(element is RoundedSelectableContentView, ripple != null);
                    // The shape is the ripple's first layer for the selectable view, or otherwise
                    // the background itself.
                    var shape = (GradientDrawable)(ripple?.GetDrawable(0) ?? view.Background);
                    // With density 2, for example, corner radius 10 is expected as 20f and border
                    // width 3 as a stroke width of 6; the stroke width is truncated to an int.
                    Assert.Equal((element.CornerRadius * density, (int)(element.BorderWidth * density), element.Elevation), (shape.CornerRadius, shape.StrokeWidth, view.Elevation));
                    Assert.Equal((element.FillColor.ToAndroid().ToArgb(), element.BorderColor.ToAndroid().ToArgb()), (shape.Color.DefaultColor, shape.StrokeColor));
                }

                // Over the initial pass and all five changes the view must have been invalidated
                // exactly twice.
                Assert.Equal(2, view.InvalidateCount);
                return view;
            };
            AView roundedView = renderAndChange(new RoundedContentView());
            var selectable = new RoundedSelectableContentView();
            AView selectableView = renderAndChange(selectable);

            // OnItemTappedOnce runs before the Clicked handler is attached, so it adds nothing to
            // the count.
            selectable.OnItemTappedOnce();
            int taps = 0;
            selectable.Clicked += (sender, e) => taps++;
            Tap(selectableView, 50);
            // While the view is disabled the tap is ignored and the count stays at 1.
            selectable.Enabled = false;
            Tap(selectableView, 50);
            Assert.Equal(1, taps);
            // Enabling the view again makes taps count once more.
            selectable.Enabled = true;
            Tap(selectableView, 50);
            Assert.Equal(2, taps);
            ((IVisualElementRenderer)roundedView).SetElement(null);
            ((IVisualElementRenderer)selectableView).SetElement(null);
        }

        [Fact]
        public void SelectableContentViewRipplesOverItsBackgroundColourAndTakesTaps()
        {
            var element = new SelectableContentView { BackgroundColor = Color.Blue };
            int taps = 0;
            element.Clicked += (sender, e) => taps++;
            AView view = Render(element).View;

            // The ripple's first layer is a ColorDrawable holding the element's background colour,
            // here opaque blue.
            Assert.Equal(unchecked((int)0xFF0000FF), ((ColorDrawable)((RippleDrawable)view.Background).GetDrawable(0)).Color.ToArgb());
            // Changing BackgroundColor must replace the colour beneath the ripple.
            element.BackgroundColor = Color.Red;
            Assert.Equal(unchecked((int)0xFFFF0000), ((ColorDrawable)((RippleDrawable)view.Background).GetDrawable(0)).Color.ToArgb());
            // OnItemTappedOnce raises Clicked once and the tap raises it again, which gives the
            // expected count of 2.
            element.OnItemTappedOnce();
            Tap(view, 50);
            Assert.Equal(2, taps);
            ((IVisualElementRenderer)view).SetElement(null);
        }

        [Fact]
        public void WebViewsGetTheirZoomAndPopUpWindowSettings()
        {
            var zoomable = new ZoomableWebView();
            // The native WebView is the first child of the renderer's view.
            var zoom = ((AWebView)((ViewGroup)Render(zoomable).View).GetChildAt(0)).Settings;
            // The settings are read after an Opacity change, so the zoom settings must still hold
            // after other properties change.
            zoomable.Opacity = 0.5;
            // Built-in zoom is on while its on-screen controls are hidden, and the page is laid
            // out with a wide viewport in overview mode.
            Assert.Equal((true, false, true, true, true), (zoom.BuiltInZoomControls, zoom.DisplayZoomControls, zoom.SupportZoom(), zoom.UseWideViewPort, zoom.LoadWithOverviewMode));

            // The payment web view must let JavaScript open extra windows.
            var web = (AWebView)((ViewGroup)Render(new PaymentSystemWebView()).View).GetChildAt(0);
            Assert.True(web.Settings.SupportMultipleWindows() && web.Settings.JavaScriptCanOpenWindowsAutomatically);
            // The transport receives the web view that each pop-up request creates.
            var transport = new AWebView.WebViewTransport(web);
            // The first request creates a pop-up that is kept only to compare against the next
            // one.
            web.WebChromeClient.OnCreateWindow(web, false, true, new Android.OS.Message { Obj = transport });
            AWebView first = transport.WebView;
            // A second request must also succeed and hand back a new web view.
            Assert.True(web.WebChromeClient.OnCreateWindow(web, false, true, new Android.OS.Message { Obj = transport }));
            AWebView popup = transport.WebView;
            // The parent then holds only the newest pop-up, which has JavaScript enabled.
            Assert.Equal((1, popup, true), (web.ChildCount, web.GetChildAt(0), popup.Settings.JavaScriptEnabled));
            Assert.NotSame(first, popup);
            // Closing the pop-up through its own chrome client removes it from the parent.
            popup.WebChromeClient.OnCloseWindow(popup);
            Assert.Equal(0, web.ChildCount);
        }

        [Fact]
        public void MdButtonEllipsizesAsSetAndFollowsHasShadow()
        {
            var element = new MdButton { Ellipsize = MdButton.TruncateAt.End };
            MaterialEffects.SetHasShadow(element, true);
            var button = (Android.Widget.Button)((ViewGroup)Render(element).View).GetChildAt(0);
            // Any ellipsize mode other than None also turns on single-line mode.
            Assert.Equal((true, TextUtils.TruncateAt.End), (button.IsSingleLine, button.Ellipsize));
            // After SetHasShadow(true) both the default-padding and default-shadow platform flags
            // are true.
            Assert.True(AndroidSpecific.Button.GetUseDefaultPadding(element) && AndroidSpecific.Button.GetUseDefaultShadow(element));

            // None maps to a null TruncateAt and turns single-line mode off.
            var cases = new (MdButton.TruncateAt, TextUtils.TruncateAt)[]
            {
                (MdButton.TruncateAt.None, null), (MdButton.TruncateAt.Start, TextUtils.TruncateAt.Start),
                (MdButton.TruncateAt.Middle, TextUtils.TruncateAt.Middle), (MdButton.TruncateAt.Marquee, TextUtils.TruncateAt.Marquee)
            };
            foreach ((MdButton.TruncateAt ellipsize, TextUtils.TruncateAt truncateAt) in cases)
            {
                element.Ellipsize = ellipsize;
                Assert.Equal((truncateAt != null, truncateAt), (button.IsSingleLine, button.Ellipsize));
            }

            // Clearing HasShadow must turn the default shadow flag off again.
            MaterialEffects.SetHasShadow(element, false);
            Assert.False(AndroidSpecific.Button.GetUseDefaultShadow(element));
        }

        [Fact]
        public void DashedLineAndFrameShowTheAppsDrawableOfTheirName()
        {
            // R.drawable ids as aapt numbers them: dashed_line, frame_dark, frame_light, logo.
            AView line = Render(new HorizontalDashedLine { AndroidBackgroundResourceName = "dashed_line" }).View;
            // The dashed line must also be drawn with a software layer.
            Assert.Equal((0x7f010001, LayerType.Software), (line.Background.ResourceId, line.LayerType));

            var element = new RectangularFrame { AndroidBackgroundResourceName = "frame_light" };
            AView frame = Render(element).View;
            Assert.Equal(0x7f010003, frame.Background.ResourceId);
            // Changing the resource name swaps the frame's background at once.
            element.AndroidBackgroundResourceName = "frame_dark";
            Assert.Equal(0x7f010002, frame.Background.ResourceId);
            ((IVisualElementRenderer)frame).SetElement(null);
        }

        [Fact]
        public void MapShowsItsCustomPinsAsMarkers()
        {
            // Builds a pin at the given latitude and a fixed longitude of 14.42, whose address is
            // its label plus " street" and whose image is the logo drawable.
            Func<string, double, CustomPin> pin = (label, latitude) => new CustomPin
            {
                Pin = new Pin { Label = label, Address = label + " street", Position = new Position(latitude, 14.42) },
                ImageName = "logo"
            };
            var element = new MapWithCustomPins { CustomPins = new List<CustomPin> { pin("Office", 50.08) } };
            GoogleMap map = ((MapView)((ViewGroup)Render(element).View).GetChildAt(0)).Map;

            // The marker takes its title from the pin's label, its snippet from the address and
            // its icon from the drawable named by ImageName.
            var marker = Assert.Single(map.Markers);
            Assert.Equal(("Office", "Office street", 50.08, 14.42, 0x7f010004), (marker.Title, marker.Snippet, marker.Position.Latitude, marker.Position.Longitude, marker.Icon.ResourceId));
            // Assigning a new list replaces the old markers rather than adding to them.
            element.CustomPins = new List<CustomPin> { pin("Home", 49.2), pin("Shop", 48.1) };
            Assert.Equal(new[] { "Home", "Shop" }, map.Markers.Select(m => m.Title));
        }

        [Fact]
        public void ListViewAndNavigationPageRenderersSurviveAttachingAfterTheirElementIsGone()
        {
            var elements = new VisualElement[] { new Xamarin.Forms.ListView(), new NavigationPage(new ContentPage()) };
            foreach (IVisualElementRenderer renderer in elements.Select(Render))
            {
                // The renderer's type name must begin with the 16 characters SafelyDetachable.
                Assert.Equal("SafelyDetachable", renderer.GetType().Name.Substring(0, 16));
                renderer.View.DispatchAttachedToWindow();
                renderer.View.DispatchDetachedFromWindow();
                // Once the element is cleared, attaching and detaching the view again must not
                // throw.
                renderer.SetElement(null);
                renderer.View.DispatchAttachedToWindow();
                renderer.View.DispatchDetachedFromWindow();
            }
        }

        private static IVisualElementRenderer Render(VisualElement element)
        {
            return Platform.CreateRendererWithContext(element, TestDevice.Activity);
        }

        // A touch on the view, held down for the given time.
        private static void Tap(AView view, long heldMilliseconds)
        {
            // Both events share down time 0 at position 0,0; only the up event's time differs, so
            // the hold lasts exactly heldMilliseconds.
            view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 0, 0, 0));
            view.DispatchTouchEvent(MotionEvent.Obtain(0, heldMilliseconds, MotionEventActions.Up, 0, 0, 0));
        }
    }
}
