/*
 * Drives the dial, browse and e-mail actions against the recording device double. Each action
 * either starts an intent, read back from Context.LastStartedIntent, or starts none and shows a
 * long toast. Tests change the shared list of installed activities and the phone type, and
 * Dispose, which xUnit calls after each test, puts both back.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Telephony;
using Android.Widget;
using Xunit;
using XamExCommon.Droid.Infrastructure;

namespace XamExCommon.Droid.Tests
{
    using Toast = Android.Widget.Toast;

    public class ExternalActionsTests : IDisposable
    {
        private readonly ExternalActions actions = new ExternalActions();
        /// <summary>
        /// Kept so that Dispose can restore it, since tests replace or shrink this shared list.
        /// </summary>
        private readonly List<ResolveInfo> installed = PackageManager.InstalledActivities;
        private readonly TelephonyManager phone = (TelephonyManager)Application.Context.GetSystemService(Context.TelephonyService);

        public void Dispose()
        {
            PackageManager.InstalledActivities = installed;
            phone.PhoneType = PhoneType.Gsm;
        }

        [Fact]
        public void CallNumberDialsOnlyWithTelephony()
        {
            actions.CallNumber("+420123456789");
            Intent intent = Context.LastStartedIntent;
            Assert.Equal((Intent.ActionDial, "tel:+420123456789", ActivityFlags.NewTask), (intent.Action, intent.Data.ToString(), intent.Flags));

            // Without telephony the number is not dialled at all.
            phone.PhoneType = PhoneType.None;
            AssertNothingStartedButToast("This device cannot call the given number.", () => actions.CallNumber("+420123456789"));
        }

        [Fact]
        public void OpenBrowserWithUrlStartsAnyHandlerOfAWebAddressButOpensAFileOnlyInABrowser()
        {
            // Five viewers: a reader for https and for HTML files, and three browser activities
            // that open files with HTML, multipart/related or no type.
            PackageManager.InstalledActivities = new List<ResolveInfo>
            {
                Viewer("com.example.Reader", "https"), Viewer("com.example.Reader", "file", "text/html"),
                Viewer("com.android.chrome.Main", "file", "text/html"), Viewer("org.mozilla.firefox.App", "file", "multipart/related"), Viewer("com.opera.Mini", "file")
            };
            actions.OpenBrowserWithUrl("https://example.com/index.HTML");
            Intent intent = Context.LastStartedIntent;
            Assert.Equal((Intent.ActionView, ActivityFlags.NewTask), (intent.Action, intent.Flags));
            // The address is passed on with a numeric time query appended, and its case is kept.
            Assert.Matches(@"^https://example\.com/index\.HTML\?time=\d+$", intent.Data.ToString());

            // Each pass expects the file to go to the browser at index 2 with that browser's MIME
            // type and then removes it, so chrome, then firefox, then opera (no type, hence null)
            // are used in turn.
            foreach (string type in new[] { "text/html", "multipart/related", null })
            {
                actions.OpenBrowserWithUrl("file:///sdcard/page.txt");
                Assert.Equal(("file:///sdcard/page.txt", type), (Context.LastStartedIntent.Data.ToString(), Context.LastStartedIntent.Type));
                PackageManager.InstalledActivities.RemoveAt(2);
            }

            // Only the reader entries remain, and although one takes HTML files, a file address is
            // not opened in it.
            AssertNothingStartedButToast("No app was found to open the address.", () => actions.OpenBrowserWithUrl("file:///sdcard/page.txt"));
            // No entry handles http, only https, so a web address also fails.
            AssertNothingStartedButToast("No app was found to open the address.", () => actions.OpenBrowserWithUrl("http://example.com/"));
        }

        [Fact]
        public void OpenEmailClientWithEmailSendsTheDraftToAMailApp()
        {
            actions.OpenEmailClientWithEmail("jane@example.com", "Hello", "Hi Jane");
            Intent intent = Context.LastStartedIntent;
            Assert.Equal((Intent.ActionSend, "message/rfc822", ActivityFlags.NewTask, "Hello", "Hi Jane"),
                (intent.Action, intent.Type, intent.Flags, intent.GetStringExtra(Intent.ExtraSubject), intent.GetStringExtra(Intent.ExtraText)));
            // The address goes as a one-element array, the form EXTRA_EMAIL takes.
            Assert.Equal(new[] { "jane@example.com" }, intent.GetStringArrayExtra(Intent.ExtraEmail));

            // An empty list leaves no mail app to receive the draft.
            PackageManager.InstalledActivities = new List<ResolveInfo>();
            AssertNothingStartedButToast("No e-mail app was found to send the message.", () => actions.OpenEmailClientWithEmail("jane@example.com", "Hello", "Hi Jane"));
        }

        /// <summary>
        /// Builds a resolved activity whose filter accepts VIEW intents for one scheme and, if any
        /// are given, the listed MIME types.
        /// </summary>
        private static ResolveInfo Viewer(string activity, string scheme, params string[] types)
        {
            var filter = new IntentFilter { Actions = { Intent.ActionView }, Schemes = { scheme } };
            filter.Types.AddRange(types);
            return new ResolveInfo { ActivityInfo = new ActivityInfo { Name = activity }, Filter = filter };
        }

        private static void AssertNothingStartedButToast(string text, Action action)
        {
            // The activity is fetched before the recorders are cleared, so whatever its first
            // access does happens outside the checked action.
            _ = TestDevice.Activity;
            Context.LastStartedIntent = null;
            Toast.LastShown = null;
            action();
            // The null-conditional reads give null when no toast was shown, so a missing toast
            // fails on its text.
            Assert.Equal((null, text, ToastLength.Long), (Context.LastStartedIntent, Toast.LastShown?.Text, Toast.LastShown?.Duration));
        }
    }
}
