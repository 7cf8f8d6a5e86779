/*
 * Hands phone numbers, web addresses and e-mail drafts to other installed apps through implicit
 * intents started from the application context. Each method first checks that something can handle
 * the intent, and otherwise shows a localized long toast resolved through the shared container's
 * ILocalize. Any exception is written to the console and swallowed, so callers get no error back.
 */
using System;
using Android.Content;
using Android.App;
using Android.Widget;
using Android.Net;
using Android.Telephony;

namespace XamExCommon.Droid.Infrastructure
{
    using Toast = Android.Widget.Toast;

    public class ExternalActions : Contracts.IExternalActions
    {
        public void CallNumber(string number)
        {
            try
            {
                Context context = Application.Context;
                TelephonyManager tm = (TelephonyManager)context.GetSystemService(Context.TelephonyService);

                // A phone type of None means the device has no telephony radio, so the dialer is
                // not opened. ActionDial only pre-fills the number in the dialer; the user still
                // places the call.
                if (tm.PhoneType != PhoneType.None)
                {
                    var callIntent = new Intent(Intent.ActionDial);
                    // NewTask is needed because the intent is started from the application context
                    // rather than an activity.
                    callIntent.SetFlags(ActivityFlags.NewTask);
                    callIntent.SetData(Android.Net.Uri.Parse("tel:" + number));
                    context.StartActivity(callIntent);
                }
                else
                {
                    string text = SimpleContainer.Container.Instance.Resolve<Contracts.ILocalize>().Trans("CannotCallToGivenNumber");
                    Toast.MakeText(context, text, ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Phone number: " + number);
                Console.WriteLine(ex);
            }
        }

        public void OpenBrowserWithUrl(string url)
        {
            Context context = Application.Context;
            bool isBrowserFound = false;
            try
            {
                // This is the right way to bust the cache on Android as defined here:
                // http://developer.android.com/reference/android/net/http/HttpResponseCache.html
                if (url.ToLowerInvariant().EndsWith("html"))
                {
                    url = url + "?time=" + System.DateTime.Now.Ticks.ToString();
                }

                var uri = Android.Net.Uri.Parse(url);
                var intent = new Intent(Intent.ActionView);
                intent.SetFlags(ActivityFlags.NewTask);

                // Local files need a handler whose activity name looks like a browser. The html
                // type is tried first, then multipart/related, then no type at all; SetData clears
                // the previously set type, which is what makes the third attempt typeless. Any
                // other scheme is accepted as soon as any activity can handle it.
                if (uri.Scheme == "file")
                {
                    if (!isBrowserFound)
                    {
                        intent.SetDataAndType(uri, "text/html");
                        isBrowserFound = FindBrowser(intent);
                    }
                    if (!isBrowserFound)
                    {
                        intent.SetDataAndType(uri, "multipart/related");
                        isBrowserFound = FindBrowser(intent);
                    }
                    if (!isBrowserFound)
                    {
                        intent.SetData(uri);
                        isBrowserFound = FindBrowser(intent);
                    }
                }
                else
                {
                    intent.SetData(uri);
                    if (Application.Context.PackageManager.QueryIntentActivities(intent, 0).Count > 0)
                    {
                        isBrowserFound = true;
                    }
                }

                // if we resolved a browser, let's send the intent back
                if (isBrowserFound)
                {
                    // On success the intent carries whatever data and type the last attempt set.
                    context.StartActivity(intent);
                }
                else
                {
                    string text = SimpleContainer.Container.Instance.Resolve<Contracts.ILocalize>().Trans("CannotOpenUriClient");
                    Toast.MakeText(context, text, ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                // The logged URL includes any cache-busting query appended above.
                Console.WriteLine("Failed to open URL address: " + url);
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Reports whether any activity resolving the intent has a lower-cased class name
        /// containing one of four browser-related substrings; the first match ends the search, and
        /// an empty result list gives false.
        /// </summary>
        private static bool FindBrowser(Intent intent)
        {
            bool isBrowserFound = false;
            var list = Application.Context.PackageManager.QueryIntentActivities(intent, 0);
            foreach (var resInfo in list)
            {
                var name = resInfo.ActivityInfo.Name.ToLowerInvariant();
                if (name.Contains("browser") ||
                    name.Contains("chrome") ||
                    name.Contains("opera") ||
                    name.Contains("firefox"))
                {
                    isBrowserFound = true;
                    break;
                }
            }
            return isBrowserFound;
        }

        public void OpenEmailClientWithEmail(string email, string subject, string body)
        {
            Context context = Application.Context;
            try
            {
                var email_intent = new Intent(Intent.ActionSend);
                // The message/rfc822 type narrows candidates to apps that handle e-mail messages,
                // and ExtraEmail takes an array of recipients, hence the one-element array.
                email_intent.SetType("message/rfc822");
                email_intent.SetFlags(ActivityFlags.NewTask);
                email_intent.PutExtra(Android.Content.Intent.ExtraEmail, new[] { email });
                email_intent.PutExtra(Android.Content.Intent.ExtraSubject, subject);
                email_intent.PutExtra(Android.Content.Intent.ExtraText, body);

                // Checking for a handler first avoids the exception StartActivity throws when
                // nothing matches, and shows the toast instead.
                if (Application.Context.PackageManager.QueryIntentActivities(email_intent, 0).Count > 0)
                {
                    context.StartActivity(email_intent);
                }
                else
                {
                    string text = SimpleContainer.Container.Instance.Resolve<Contracts.ILocalize>().Trans("CannotOpenEmailClient");
                    Toast.MakeText(context, text, ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to open email address: " + email);
                Console.WriteLine(ex);
            }
        }
    }
}
