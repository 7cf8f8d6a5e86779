/*
 * Shows a native Android toast for the shared toast interface, using the context given at
 * construction; a Short length maps to the native short duration and any other length to long.
 */
using XamExCommon.UI;

/**
 * Android require a context to create and show a toast
 */
namespace XamExCommon.Droid
{
    public class Toast : XamExCommon.UI.IToastable
    {
        Android.Content.Context context;

        public Toast(Android.Content.Context context)
        {
            this.context = context;
        }

        public void Show(string message, XamExCommon.UI.Toast.Length length)
        {
            Android.Widget.ToastLength duration = (length == XamExCommon.UI.Toast.Length.Short) ? Android.Widget.ToastLength.Short : Android.Widget.ToastLength.Long;
            Android.Widget.Toast.MakeText(context, message, duration).Show();
        }
    }
}
