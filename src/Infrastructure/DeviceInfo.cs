/*
 * Answers platform queries for the shared layer from the Android build constants, secure settings,
 * display metrics and the package manager, using the context given at construction. Location
 * permission is handled in two steps. CheckAndRequestMapPermissions either reports true at once,
 * or it parks the callback in permissionActions under MapPermissionRequestId and asks the system.
 * ResolvePermissionAction later runs and removes that callback when the result arrives with the
 * same request code.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.App;
using System.Collections.Generic;
using System;

namespace XamExCommon.Droid.Infrastructure
{

    public class DeviceInfo : Contracts.IDeviceInfo
    {
        private Context context;
        public const int MapPermissionRequestId = 1;
        /// <summary>
        /// Pending permission callbacks keyed by request code; each entry is removed after it runs,
        /// so a result delivered twice invokes the callback only once.
        /// </summary>
        public Dictionary<int, Action<bool>> permissionActions = new Dictionary<int, Action<bool>>();

        public DeviceInfo(Context context)
        {
            this.context = context;
        }

        public string GetBuildNumber()
        {
            return Build.Display;
        }

        public string GetDeviceId()
        {
            return Settings.Secure.GetString(context.ContentResolver,
                Settings.Secure.AndroidId);
        }

        public string GetManufacturer()
        {
            return Build.Manufacturer;
        }

        public string GetModel()
        {
            return Build.Model;
        }

        public string GetOSName()
        {
            return "Android";
        }

        public string GetOSVersion()
        {
            return Build.VERSION.Release;
        }

        public string GetSystemLanguage()
        {
            return Java.Util.Locale.Default.Language;
        }

        /// <summary>
        /// Converts physical pixels to density-independent units by dividing by the float density;
        /// for example, 1080 pixels at a density of 2.625 gives about 411.4.
        /// </summary>
        public double GetDeviceWidth()
        {
            return (Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels
                / Android.Content.Res.Resources.System.DisplayMetrics.Density);
        }

        public double GetDeviceHeight()
        {
            return (Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels
                / Android.Content.Res.Resources.System.DisplayMetrics.Density);
        }

        public string GetAppCenterKey()
        {
            return context.PackageManager.GetApplicationInfo(context.PackageName, PackageInfoFlags.MetaData).MetaData.GetString("net.hockeyapp.android.appIdentifier");
        }

        /// <summary>
        /// Strips everything from the first dot and lower-cases the rest, so "Logo.png" and
        /// "logo.9.png" both look up "logo"; GetIdentifier returns 0 when no drawable has that
        /// name.
        /// </summary>
        public bool DoesDrawableResourceExist(string name)
        {
            name = name.Split('.')[0];
            name = name.ToLowerInvariant();
            return context.Resources.GetIdentifier(name, "drawable", context.PackageName) != 0;
        }

        /// <summary>
        /// Both fine and coarse location must be granted to answer true immediately. Otherwise the
        /// request goes out only when the context is an Activity; with any other context the
        /// callback is never invoked. A new request replaces a callback that is still pending, so
        /// the earlier caller never hears back.
        /// </summary>
        public void CheckAndRequestMapPermissions(Action<bool> requestResponse)
        {
            // If permission is already granted, we report it right away.
            // If permission is not granted we ask for permission.
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(context, Android.Manifest.Permission.AccessFineLocation) !=
                Permission.Granted ||
                AndroidX.Core.Content.ContextCompat.CheckSelfPermission(context, Android.Manifest.Permission.AccessCoarseLocation) !=
                Permission.Granted)
            {
                if (context is Activity)
                {
                    if (permissionActions.ContainsKey(MapPermissionRequestId))
                    {
                        permissionActions[MapPermissionRequestId] = requestResponse;
                    }
                    else
                    {
                        permissionActions.Add(MapPermissionRequestId, requestResponse);
                    }

                    AndroidX.Core.App.ActivityCompat.RequestPermissions(context as Activity,
                        new string[]
                        {
                        Android.Manifest.Permission.AccessFineLocation,
                        Android.Manifest.Permission.AccessCoarseLocation
                        },
                        MapPermissionRequestId);
                }
            }
            else
            {
                requestResponse(true);
            }
        }

        public void ResolvePermissionAction(int requestId, bool granted)
        {
            if (permissionActions.ContainsKey(requestId))
            {
                permissionActions[requestId]?.Invoke(granted);
                permissionActions.Remove(requestId);
            }
        }
    }
}
