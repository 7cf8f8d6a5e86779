using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using XamExCommon.Contracts;
using XamExCommon.Data;
using XamExCommon.Droid;
using XamExCommon.Droid.Infrastructure;
using XamExCommon.UI;
using XamExCommon.UI.Controls;
using AView = Android.Views.View;

namespace XamExCommon.Example
{
    /// <summary>
    /// Starts the app, shows a page holding one of each control and calls each service once,
    /// printing a line for each; with the argument "close" it closes itself at once.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var activity = MainActivity.Launch();
            if (args.Contains("close"))
            {
                new LifeCycleManager(SimpleContainer.Container.Instance.Resolve<ILocalize>()).CloseSelf();
            }
            ShowPage(activity);
            CallServices(activity);
            return 0;
        }

        private static void ShowPage(MainActivity activity)
        {
            var button = new MdButton { Text = "A long button text", Ellipsize = MdButton.TruncateAt.End };
            MaterialEffects.SetHasShadow(button, true);
            var pins = new List<CustomPin>
            {
                new CustomPin { Pin = new Pin { Label = "Office", Address = "Main street 1", Position = new Position(50.08, 14.42) }, ImageName = "logo" }
            };
            var page = new ContentPage
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new HtmlLabel { HtmlText = "<b>Hello</b> &amp; welcome", TextAlignment = Xamarin.Forms.TextAlignment.Center },
                        new LongTapStackLayout(),
                        new RoundedContentView { CornerRadius = 8, BorderWidth = 1, FillColor = Color.White, BorderColor = Color.Gray },
                        new RoundedSelectableContentView { CornerRadius = 8, FillColor = Color.White },
                        new SelectableContentView { BackgroundColor = Color.LightBlue },
                        new ZoomableWebView(),
                        new PaymentSystemWebView(),
                        button,
                        new HorizontalDashedLine { AndroidBackgroundResourceName = "dashed_line" },
                        new RectangularFrame { AndroidBackgroundResourceName = "frame_light" },
                        new MapWithCustomPins { CustomPins = pins },
                        new MdAndroidInput { Hint = "Name", Text = "Jane" },
                        new MdAndroidMaskedInput { Hint = "Phone", Mask = "+7 (###) ###-##-##", Text = "916123" },
                        new Xamarin.Forms.ListView()
                    }
                }
            };

            foreach (VisualElement element in ((StackLayout)page.Content).Children)
            {
                var renderer = Platform.CreateRendererWithContext(element, activity);
                Console.WriteLine(element.GetType().Name + " -> " + renderer.GetType().Name + ": " + Describe(renderer.View));
            }
            var navigation = Platform.CreateRendererWithContext(new NavigationPage(page), activity);
            Console.WriteLine("NavigationPage -> " + navigation.GetType().Name);
        }

        private static string Describe(AView view)
        {
            switch ((view as ViewGroup)?.GetChildAt(0))
            {
                case FrameLayout frame when frame.GetChildAt(0) is TextView label:
                    return "text \"" + label.Text + "\"";
                case Google.Android.Material.TextField.TextInputLayout input:
                    return "hint \"" + input.Hint + "\", text \"" + input.EditText.Text + "\"";
                case Android.Webkit.WebView web:
                    return "multiple windows " + web.Settings.SupportMultipleWindows() + ", zoom " + web.Settings.SupportZoom();
                case Android.Widget.Button native:
                    return "ellipsize " + native.Ellipsize + ", shadow animator " + (native.StateListAnimator != null);
                case Android.Gms.Maps.MapView map:
                    return "markers " + string.Join(", ", map.Map.Markers.Select(marker => marker.Title + " at " + marker.Position.Latitude + "/" + marker.Position.Longitude));
            }
            Drawable background = view.Background;
            return background == null ? "shown" : background.GetType().Name + (background.ResourceId > 0 ? " from resource 0x" + background.ResourceId.ToString("x") : "");
        }

        private static void CallServices(MainActivity activity)
        {
            IDeviceInfo deviceInfo = activity.DeviceInfo;
            Console.WriteLine("DeviceInfo: " + deviceInfo.GetManufacturer() + " " + deviceInfo.GetModel() + ", " + deviceInfo.GetOSName() + " " + deviceInfo.GetOSVersion()
                + ", build " + deviceInfo.GetBuildNumber() + ", id " + deviceInfo.GetDeviceId() + ", language " + deviceInfo.GetSystemLanguage()
                + ", " + deviceInfo.GetDeviceWidth().ToString("0.#") + " x " + deviceInfo.GetDeviceHeight().ToString("0.#") + " dp");
            Console.WriteLine("DeviceInfo.GetAppCenterKey: " + deviceInfo.GetAppCenterKey());
            Console.WriteLine("DeviceInfo.DoesDrawableResourceExist(\"Logo.png\"): " + deviceInfo.DoesDrawableResourceExist("Logo.png"));
            deviceInfo.CheckAndRequestMapPermissions(granted => Console.WriteLine("DeviceInfo.CheckAndRequestMapPermissions: " + granted));
            activity.OnRequestPermissionsResult(DeviceInfo.MapPermissionRequestId, new string[0], new[] { Android.Content.PM.Permission.Granted });

            IExternalActions externalActions = new ExternalActions();
            externalActions.CallNumber("+420123456789");
            externalActions.OpenBrowserWithUrl("https://example.com/index.html");
            externalActions.OpenEmailClientWithEmail("jane@example.com", "Hello", "Hi Jane");
            Console.WriteLine("ExternalActions: asked the dialer, the browser and the mail app");

            IDeviceStorage storage = new FileStorage();
            storage.Put("greeting", "Hello".ConvertToByteArray()).Wait();
            Console.WriteLine("FileStorage: \"greeting\" holds " + storage.Get<byte[]>("greeting").Result.Length + " bytes at " + storage.GetFullPath("greeting"));

            var localize = SimpleContainer.Container.Instance.Resolve<ILocalize>();
            Console.WriteLine("Localize: " + localize.GetPreferredCultureInfo().Name + ", \"OK\" is \"" + localize.Trans("OK") + "\"");
            Console.WriteLine("TextWidthCalculator: \"Hello\" at 14 px is " + new TextWidthCalculator().Calculate("Hello", 14, FontAttributes.None) + " px wide");
            new XamExCommon.Droid.Toast(activity).Show("Saved", XamExCommon.UI.Toast.Length.Short);
            new LifeCycleManager(localize).HandleException(new InvalidOperationException("Example failure"));
            Console.WriteLine("LifeCycleManager: reported the exception");
        }
    }
}
