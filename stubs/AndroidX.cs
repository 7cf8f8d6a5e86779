// Stand-in for the AndroidX libraries (Xamarin.AndroidX.Core and Xamarin.AndroidX.AppCompat):
// plain, keeps what is set, no drawing. The compat helpers call the platform members directly.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;

namespace AndroidX.Core.Content
{
    public class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}

namespace AndroidX.Core.App
{
    public class ActivityCompat : Content.ContextCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
            => activity.RequestPermissions(permissions, requestCode);
    }
}

namespace AndroidX.Core.View
{
    public class ViewCompat
    {
        public static void SetBackgroundTintList(Android.Views.View view, ColorStateList tintList) => view.BackgroundTintList = tintList;
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatButton(Context context) : Android.Widget.Button(context)
    {
    }
}
