// Stand-in for the device side of Mono.Android (Android.OS, Android.Provider, Android.Net,
// Android.Telephony, Android.Util, Android.Manifest and Android.Resource): plain, keeps what is
// set, no drawing. Device values are plain settable statics with plain defaults.
using System.Collections.Generic;

namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }

    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int StateFocused = 16842908;
            public const int StateEnabled = 16842910;
            public const int StatePressed = 16842919;
        }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        Tiramisu = 33
    }

    public static class Build
    {
        public static string Display { get; set; } = "TP1A.220624.014";
        public static string Manufacturer { get; set; } = "Google";
        public static string Model { get; set; } = "Pixel 6";

        public static class VERSION
        {
            public static string Release { get; set; } = "13";
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;
        }
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        // A folder of the external storage: $EXTERNAL_STORAGE, else sdcard in the temp folder.
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            string root = System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
            string path = System.IO.Path.Combine(string.IsNullOrEmpty(root) ? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sdcard") : root, type);
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public static class Process
    {
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;

        // An app may end only its own process.
        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
    }

    public class Bundle
    {
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public string GetString(string key) => strings.TryGetValue(key, out string value) ? value : null;

        public void PutString(string key, string value) => strings[key] = value;
    }

    // No looper here: a message sent is delivered to no one.
    public class Message
    {
        public Java.Lang.Object Obj { get; set; }

        /// <summary>
        /// Nothing happens here even when the message has no target, while on Android sending a
        /// message with no handler set throws NullPointerException.
        /// </summary>
        public void SendToTarget()
        {
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            private static readonly Dictionary<string, string> values = new Dictionary<string, string> { { AndroidId, "9774d56d682e549c" } };

            public static string GetString(Content.ContentResolver resolver, string name) => values.TryGetValue(name, out string value) ? value : null;

            /// <summary>
            /// This always returns true and keeps the value here; on Android an ordinary app lacks
            /// WRITE_SECURE_SETTINGS, so this call throws SecurityException.
            /// </summary>
            public static bool PutString(Content.ContentResolver resolver, string name, string value)
            {
                values[name] = value;
                return true;
            }
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly string text;

        private Uri(string text) => this.text = text;

        // What comes before the first colon, unless a slash, a query or a fragment comes first.
        public string Scheme
        {
            get
            {
                int colon = text.IndexOf(':');
                int stop = text.IndexOfAny(new[] { '/', '?', '#' });
                return colon > 0 && (stop < 0 || colon < stop) ? text.Substring(0, colon) : null;
            }
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}

namespace Android.Telephony
{
    public enum PhoneType
    {
        None = 0,
        Gsm = 1
    }

    public class TelephonyManager : Java.Lang.Object
    {
        public PhoneType PhoneType { get; set; } = PhoneType.Gsm;
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
        string GetAttributeValue(string namespaceUri, string name);
    }

    public class DisplayMetrics
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 2400;
        public float Density { get; set; } = 2.625f;
    }

    public static class Log
    {
        // Stand-in: the last line logged, as logcat shows it.
        public static string Last { get; set; }

        public static int Debug(string tag, string msg)
        {
            Last = "D/" + tag + ": " + msg;
            return Last.Length;
        }
    }
}
