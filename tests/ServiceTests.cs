/*
 * Checks the Android services of the shared code on the single activity from TestDevice: device
 * information, map permissions, exception handling, process exit, text width, localization and
 * toasts. Tests that change global state, such as Build fields, Locale.Default, culture, granted
 * permissions or Console.Out, save it first and restore it in finally because all tests share one
 * static device. Static records such as Activity.LastPermissionRequest, Log.Last,
 * AlertDialog.LastShown and Toast.LastShown show what the code under test displayed or asked for.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Widget;
using Java.Util;
using Xamarin.Forms;
using Xunit;
using XamExCommon.Droid.Infrastructure;
using Perm = Android.Manifest.Permission;

namespace XamExCommon.Droid.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void DeviceInfoGivesTheDeviceValuesAsTheyAreSetAndTheAppsPackage()
        {
            DeviceInfo device = TestDevice.Activity.DeviceInfo;
            var metrics = Android.Content.Res.Resources.System.DisplayMetrics;
            // The current device id is saved with the other values so that finally can put it
            // back.
            var saved = (Build.Display, Build.Manufacturer, Build.Model, Build.VERSION.Release, Locale.Default, metrics.HeightPixels, device.GetDeviceId());
            try
            {
                (Build.Display, Build.Manufacturer, Build.Model, Build.VERSION.Release, Locale.Default, metrics.HeightPixels) = ("UP1A.231005", "Samsung", "SM-S911B", "14", new Locale("cs", "CZ"), 2100);
                // The device id comes from the secure AndroidId setting, which is written here
                // with no content resolver.
                Settings.Secure.PutString(null, Settings.Secure.AndroidId, "5f2c1a");

                Assert.Equal(new[] { "UP1A.231005", "5f2c1a", "Samsung", "SM-S911B", "Android", "14", "cs" },
                    new[] { device.GetBuildNumber(), device.GetDeviceId(), device.GetManufacturer(), device.GetModel(), device.GetOSName(), device.GetOSVersion(), device.GetSystemLanguage() });
                // Both sizes are in device-independent units: 2100 pixels give a height of 800, so
                // pixel values are divided by a density of 2.625.
                Assert.Equal((411.4, 800), (Math.Round(device.GetDeviceWidth(), 1), device.GetDeviceHeight()));
                Assert.Equal("example-app-identifier", device.GetAppCenterKey());
                // The lookup takes a file name; Logo.png finds the logo drawable, while Banner.png
                // finds none.
                Assert.True(device.DoesDrawableResourceExist("Logo.png"));
                Assert.False(device.DoesDrawableResourceExist("Banner.png"));
            }
            finally
            {
                (Build.Display, Build.Manufacturer, Build.Model, Build.VERSION.Release, Locale.Default, metrics.HeightPixels, _) = saved;
                // The AndroidId setting is not a field, so it is restored with its own call.
                Settings.Secure.PutString(null, Settings.Secure.AndroidId, saved.Item7);
            }
        }

        [Fact]
        public void MapPermissionIsAskedOnAnActivityAndAnsweredOnce()
        {
            ISet<string> granted = PackageManager.GrantedPermissions;
            var activity = TestDevice.Activity;
            var answers = new List<bool>();
            try
            {
                // Fine location is granted but coarse location is not.
                PackageManager.GrantedPermissions = new HashSet<string> { Perm.AccessFineLocation };
                Activity.LastPermissionRequest = null;
                // A DeviceInfo built on the application context rather than an activity makes no
                // request and gives no answer.
                new DeviceInfo(Android.App.Application.Context).CheckAndRequestMapPermissions(answers.Add);
                Assert.Null(Activity.LastPermissionRequest);

                activity.DeviceInfo.CheckAndRequestMapPermissions(answers.Add);
                var request = Activity.LastPermissionRequest;
                // The request uses code 1 and asks for both location permissions.
                Assert.Equal(1, request.RequestCode);
                Assert.Equal(new[] { Perm.AccessFineLocation, Perm.AccessCoarseLocation }, request.Permissions);
                Assert.Empty(answers);
                // The first result, with coarse location denied, answers false; the second result
                // with the same code is ignored, so the callback is answered only once.
                activity.OnRequestPermissionsResult(1, request.Permissions, new[] { Permission.Granted, Permission.Denied });
                activity.OnRequestPermissionsResult(1, request.Permissions, new[] { Permission.Granted, Permission.Granted });
                Assert.Equal(new[] { false }, answers);

                Activity.LastPermissionRequest = null;
                // With both permissions granted, the answer true comes at once and no request is
                // made.
                PackageManager.GrantedPermissions.Add(Perm.AccessCoarseLocation);
                activity.DeviceInfo.CheckAndRequestMapPermissions(answers.Add);
                Assert.Equal(new[] { false, true }, answers);
                Assert.Null(Activity.LastPermissionRequest);
            }
            finally
            {
                PackageManager.GrantedPermissions = granted;
            }
        }

        [Fact]
        public void HandleExceptionLogsTheDetailsAndAlertsThePerson()
        {
            // Throwing inside Record.Exception gives the error a real stack trace, and its inner
            // exception comes from parsing "x".
            Exception error = Record.Exception((Action)(() => throw new InvalidOperationException("failed", Record.Exception(() => int.Parse("x")))));
            string cause = error.InnerException.Message;
            // Makes sure the activity exists before HandleException runs.
            _ = TestDevice.Activity;
            TextWriter console = Console.Out;
            var written = new StringWriter();
            try
            {
                Console.SetOut(written);
                new LifeCycleManager(new Localize()).HandleException(error);
            }
            finally
            {
                Console.SetOut(console);
            }

            // The type and message of both exceptions, and both stack traces, must appear on the
            // console and in the last log entry.
            foreach (string part in new[] { "System.InvalidOperationException: failed", "System.FormatException: " + cause, error.StackTrace, error.InnerException.StackTrace })
            {
                Assert.Contains(part, written.ToString());
                Assert.Contains(part, Log.Last);
            }
            var alert = AlertDialog.LastShown;
            // The alert's message is built from the inner exception's message.
            Assert.Equal(("Alert", "An error occurred: " + cause, "OK"), (alert.Title, alert.Message, alert.PositiveButtonText));
        }

        [Fact]
        public void CloseSelfEndsTheProcess()
        {
            // The example app calls CloseSelf when started with "close"; killed, it exits with 137.
            using var app = System.Diagnostics.Process.Start("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "ExampleApp.dll") + "\" close");
            app.WaitForExit();
            Assert.Equal(137, app.ExitCode);
        }

        [Fact]
        public void TextWidthIsTheMeasuredWidthRoundedUpPlusOnePixel()
        {
            var calculator = new TextWidthCalculator();
            var paint = new Paint { TextSize = 14 };
            // The expected width is the text measured at size 14, rounded up, plus one; a measured
            // 30.2, for example, becomes 31 + 1 = 32.
            Assert.Equal((int)Math.Ceiling(paint.MeasureText("Hello")) + 1, calculator.Calculate("Hello", 14, FontAttributes.None));
            // The bold case is measured with a bold default typeface.
            paint.SetTypeface(Typeface.Create(null, TypefaceStyle.Bold));
            Assert.Equal((int)Math.Ceiling(paint.MeasureText("Hello")) + 1, calculator.Calculate("Hello", 14, FontAttributes.Bold));
        }

        [Fact]
        public void LocalizeFollowsTheDeviceLocaleAndTranslatesInEnglish()
        {
            var localize = new Localize();
            var saved = (Locale.Default, CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture);
            try
            {
                Locale.Default = new Locale("en", "US");
                // en-US keeps its full culture name.
                Assert.Equal("en-US", localize.GetPreferredCultureInfo().Name);
                Locale.Default = Locale.ForLanguageTag("sr-Latn-RS");
                // For sr-Latn-RS only the language part, sr, is expected.
                Assert.Equal("sr", localize.GetPreferredCultureInfo().Name);

                // Both the formatting culture and the UI culture take the given locale.
                localize.SetCurrentLocale("cs-CZ");
                Assert.Equal(("cs-CZ", "cs-CZ"), (CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name));
                // Trans fills the argument into the resource text, and the text stays English even
                // under cs-CZ.
                Assert.Equal("An error occurred: disk full", localize.Trans("GlobalErrorOcurred", "disk full"));
            }
            finally
            {
                (Locale.Default, CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture) = saved;
            }
        }

        [Fact]
        public void ToastShowsShortAndLongToasts()
        {
            var toast = new Toast(TestDevice.Activity);
            toast.Show("Saved", XamExCommon.UI.Toast.Length.Short);
            // The short toast's duration is read before the second Show replaces LastShown.
            ToastLength shortLength = Android.Widget.Toast.LastShown.Duration;
            toast.Show("Sent", XamExCommon.UI.Toast.Length.Long);
            Assert.Equal((ToastLength.Short, "Sent", ToastLength.Long), (shortLength, Android.Widget.Toast.LastShown.Text, Android.Widget.Toast.LastShown.Duration));
        }
    }
}
