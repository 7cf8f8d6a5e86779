/*
 * Ends the app's process on request, and reports unhandled exceptions by logging full details and
 * showing the user a localized alert.
 */
using XamExCommon.Contracts;
using Android.OS;
using Android.App;
using System;
using Android.Util;
using Xamarin.Forms;
using Android.Content;
using XamExCommon.Infrastructure;

namespace XamExCommon.Droid.Infrastructure
{
    public class LifeCycleManager : ILifeCycleManager
    {
        private ILocalize localize;

        public LifeCycleManager(ILocalize localize)
        {
            this.localize = localize;
        }
        public void CloseSelf()
        {
            // Killing its own process stops the app at once, without further lifecycle callbacks.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        public void HandleException(Exception e)
        {
            string message = ExceptionUtils.CollectExceptionInfo(e);
            string visibleMessage = ExceptionUtils.ExtractExceptionMessage(e);
            System.Console.WriteLine("========= Exception caught : " +  message);

            // The console and the Android debug log get the full collected information, while the
            // dialog shows only the extracted message. The dialog is built on the activity that
            // started Xamarin.Forms, as it needs that window, and shown on its main thread.
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(Xamarin.Forms.Platform.Android.Forms.Context);
            alert.SetTitle(localize.Trans("Alert"));
            alert.SetMessage(localize.Trans("GlobalErrorOcurred", visibleMessage));
            alert.SetPositiveButton(localize.Trans("OK"), (senderAlert, args) =>
            {
                // Just ignore here
            });

            Log.Debug("XamarinApp", "Exception caught : " + message);

            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                // create and show the alert dialog
                alert.Show();
            });
        }
    }
}
