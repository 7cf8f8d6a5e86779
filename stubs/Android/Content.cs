// Stand-in for the app side of Mono.Android (Android.Content, Android.Content.PM,
// Android.Content.Res and Android.App): plain, keeps what is set, no drawing. The app's package is
// read from AndroidManifest.xml and Resources/<type>/<name>.<ext> beside the app's binaries;
// what the device shows a person is printed as one line and kept as the last one shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content
{
    public abstract class Context
    {
        public const string TelephonyService = "phone";

        private static readonly Telephony.TelephonyManager telephony = new Telephony.TelephonyManager();
        private static readonly PackageManager packageManager = new PackageManager();
        private static readonly Resources resources = new Resources(AppContext.BaseDirectory);

        public static Intent LastStartedIntent { get; set; }

        // HOME is the app's files folder, as on Xamarin.Android; the personal folder is inside it.
        static Context()
        {
            string home = Path.Combine(Path.GetTempPath(), "android-device", AppPackage.Name, "files");
            Environment.SetEnvironmentVariable("HOME", home);
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
        }

        public virtual string PackageName => AppPackage.Name;
        public virtual PackageManager PackageManager => packageManager;
        public virtual Resources Resources => resources;
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>
        /// Only the telephony service answers here, and every other name gives null, while Android
        /// returns a manager for each system service it knows, such as the window or connectivity
        /// service.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => name == TelephonyService ? telephony : null;

        public Permission CheckSelfPermission(string permission)
            => PackageManager.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;

        public Drawable GetDrawable(int id) => Resources.GetDrawable(id);

        /// <summary>
        /// Nothing is launched or resolved here, so no intent ever fails; Android throws
        /// ActivityNotFoundException when no installed activity can handle the intent.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            LastStartedIntent = intent;
            Console.WriteLine("activity started: " + intent);
        }
    }

    public class ContentResolver
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    public class Intent
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(string action) => Action = action;

        public string Action { get; }
        public Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        // Setting the data clears the type, and setting the type clears the data.
        public Intent SetData(Net.Uri data) => SetDataAndType(data, null);

        public Intent SetType(string type) => SetDataAndType(null, type);

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        private Intent Put(string name, object value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out object value) ? value as string : null;

        public string[] GetStringArrayExtra(string name) => extras.TryGetValue(name, out object value) ? value as string[] : null;

        public override string ToString()
            => "Intent { act=" + Action + (Data != null ? " dat=" + Data : "") + (Type != null ? " typ=" + Type : "")
                + (Flags != 0 ? " flg=0x" + ((int)Flags).ToString("x") : "") + (extras.Count > 0 ? " (has extras)" : "") + " }";
    }

    // Matches as Android does: the action, then the data's scheme and the type, each of which a
    // filter that names some needs and a filter that names none refuses.
    public class IntentFilter
    {
        public List<string> Actions { get; } = new List<string>();
        public List<string> Schemes { get; } = new List<string>();
        public List<string> Types { get; } = new List<string>();

        /// <summary>
        /// Categories play no part here, and a filter that names types but no scheme refuses any
        /// intent that carries data, whereas Android lets such a filter accept content: and file:
        /// data as well.
        /// </summary>
        internal bool Matches(Intent intent)
            => Actions.Contains(intent.Action)
                && (intent.Data == null ? Schemes.Count == 0 : Schemes.Contains(intent.Data.Scheme))
                && (intent.Type == null ? Types.Count == 0 : Types.Contains(intent.Type));
    }

    internal static class AppPackage
    {
        private static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";

        private static readonly Lazy<XElement> manifest = new Lazy<XElement>(() =>
        {
            string path = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            return File.Exists(path) ? XDocument.Load(path).Root : new XElement("manifest");
        });

        internal static string Name => (string)manifest.Value.Attribute("package");

        internal static OS.Bundle ReadMetaData()
        {
            var bundle = new OS.Bundle();
            foreach (XElement data in manifest.Value.Elements("application").Elements("meta-data"))
            {
                bundle.PutString((string)data.Attribute(Android + "name"), (string)data.Attribute(Android + "value"));
            }

            return bundle;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 128
    }

    public class ApplicationInfo
    {
        public OS.Bundle MetaData { get; set; }
    }

    public class ActivityInfo
    {
        public string Name { get; set; }
    }

    public class ResolveInfo
    {
        public ActivityInfo ActivityInfo { get; set; }
        public IntentFilter Filter { get; set; }
    }

    public class PackageManager
    {
        public static ISet<string> GrantedPermissions { get; set; } = new HashSet<string>();

        public static List<ResolveInfo> InstalledActivities { get; set; } = new List<ResolveInfo>
        {
            Activity("com.android.dialer.DialtactsActivity", Intent.ActionDial, new string[0], "tel"),
            Activity("com.android.browser.BrowserActivity", Intent.ActionView, new string[0], "http", "https", "file"),
            Activity("com.android.browser.BrowserActivity", Intent.ActionView, new[] { "text/html" }, "file"),
            Activity("com.android.email.activity.ComposeActivityEmail", Intent.ActionSend, new[] { "message/rfc822" })
        };

        // The meta-data comes only when asked for.
        public virtual ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
            => new ApplicationInfo { MetaData = (flags & PackageInfoFlags.MetaData) != 0 ? AppPackage.ReadMetaData() : null };

        /// <summary>
        /// The flags are ignored, and the answer comes from the settable list above rather than
        /// from installed packages; on Android a flag such as MATCH_DEFAULT_ONLY narrows the
        /// result.
        /// </summary>
        public virtual IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
            => InstalledActivities.Where(info => info.Filter != null && info.Filter.Matches(intent)).ToList();

        private static ResolveInfo Activity(string name, string action, string[] types, params string[] schemes)
        {
            var filter = new IntentFilter { Actions = { action } };
            filter.Schemes.AddRange(schemes);
            filter.Types.AddRange(types);
            return new ResolveInfo { ActivityInfo = new ActivityInfo { Name = name }, Filter = filter };
        }
    }
}

namespace Android.Content.Res
{
    // Resource ids as aapt gives them: 0x7f, the type's place among the sorted types, then the
    // name's place among the type's sorted names, both counted from 1.
    public class Resources
    {
        private static readonly DisplayMetrics displayMetrics = new DisplayMetrics();
        private readonly Lazy<List<KeyValuePair<string, string[]>>> files;

        internal Resources(string directory) => files = new Lazy<List<KeyValuePair<string, string[]>>>(() => Scan(directory));

        public static Resources System { get; } = new Resources(null);
        public DisplayMetrics DisplayMetrics => displayMetrics;

        /// <summary>
        /// The package argument is ignored, and the name is matched only against bare lower-case
        /// file names, while Android also takes a full name of the form package:type/name with the
        /// other two arguments left null.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            int type = files.Value.FindIndex(t => t.Key == defType);
            int index = type < 0 ? -1 : Array.FindIndex(files.Value[type].Value, file => NameOf(file) == name);
            return index < 0 ? 0 : 0x7f000000 | (type + 1) << 16 | (index + 1);
        }

        // An XML drawable (a <shape>) comes as a plain GradientDrawable, an image as a BitmapDrawable.
        public Drawable GetDrawable(int id)
        {
            // Every XML file gives a GradientDrawable whatever its root element, whereas Android
            // inflates by that element, so a selector gives a StateListDrawable and a layer-list
            // gives a LayerDrawable.
            Drawable drawable = GetPath(id).EndsWith(".xml") ? new GradientDrawable() : new BitmapDrawable();
            drawable.ResourceId = id;
            return drawable;
        }

        internal string GetPath(int id)
        {
            int type = (id >> 16 & 0xff) - 1;
            int index = (id & 0xffff) - 1;
            if (id >> 24 != 0x7f || type < 0 || type >= files.Value.Count || index < 0 || index >= files.Value[type].Value.Length)
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            }

            return files.Value[type].Value[index];
        }

        private static string NameOf(string file) => Path.GetFileName(file).Split('.')[0].ToLowerInvariant();

        // Qualified folders (drawable-hdpi) add to their type; values hold no files.
        private static List<KeyValuePair<string, string[]>> Scan(string directory)
        {
            string root = Path.Combine(directory ?? "", "Resources");
            string[] folders = directory != null && Directory.Exists(root) ? Directory.GetDirectories(root) : new string[0];
            return folders
                .SelectMany(Directory.GetFiles, (folder, file) => new { Type = Path.GetFileName(folder).Split('-')[0], File = file })
                .Where(f => f.Type != "values")
                .GroupBy(f => f.Type)
                .OrderBy(type => type.Key, StringComparer.Ordinal)
                .Select(type => new KeyValuePair<string, string[]>(type.Key, type
                    .GroupBy(f => NameOf(f.File))
                    .OrderBy(name => name.Key, StringComparer.Ordinal)
                    .Select(name => name.First().File)
                    .ToArray()))
                .ToList();
        }

        public class NotFoundException(string message) : Exception(message)
        {
        }
    }

    public class ColorStateList
    {
        private readonly int[][] states;
        private readonly int[] colors;

        public ColorStateList(int[][] states, int[] colors)
        {
            this.states = states;
            this.colors = colors;
        }

        public int DefaultColor => GetColorForState(new int[0], colors[0]);

        public static ColorStateList ValueOf(Graphics.Color color) => new ColorStateList(new[] { new int[0] }, new int[] { color });

        // The colour of the first state spec that the state set satisfies.
        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            int i = Array.FindIndex(states, spec => spec.All(s => s > 0 ? stateSet.Contains(s) : !stateSet.Contains(-s)));
            return i < 0 ? defaultColor : colors[i];
        }
    }
}

namespace Android.App
{
    public class Application : Content.Context
    {
        public static Content.Context Context { get; } = new Application();
    }

    public class Activity : Content.Context
    {
        public static PermissionRequest LastPermissionRequest { get; set; }

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// No prompt appears and OnRequestPermissionsResult is never called here, while Android
        /// calls it once the person answers; a grant comes only from changing
        /// PackageManager.GrantedPermissions.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            LastPermissionRequest = new PermissionRequest { Permissions = permissions, RequestCode = requestCode };
            Console.WriteLine("permission prompt: " + string.Join(", ", permissions) + " (request " + requestCode + ")");
        }

        // The system's answer to RequestPermissions.
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public class PermissionRequest
        {
            public string[] Permissions { get; internal set; }
            public int RequestCode { get; internal set; }
        }
    }

    public class AlertDialog
    {
        public static AlertDialog LastShown { get; set; }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public string PositiveButtonText { get; private set; }

        public class Builder
        {
            private readonly AlertDialog dialog = new AlertDialog();
            private readonly Content.Context context;

            public Builder(Content.Context context)
            {
                this.context = context;
            }

            public Builder SetTitle(string title) => Set(() => dialog.Title = title);

            public Builder SetMessage(string message) => Set(() => dialog.Message = message);

            /// <summary>
            /// The handler is dropped here, so no click ever reaches it; on Android it runs when
            /// the person taps the positive button.
            /// </summary>
            public Builder SetPositiveButton(string text, EventHandler<Content.DialogClickEventArgs> handler) => Set(() => dialog.PositiveButtonText = text);

            private Builder Set(Action set)
            {
                set();
                return this;
            }

            // A dialog's window needs an activity's token; the application context has none.
            public AlertDialog Show()
            {
                if (!(context is Activity))
                {
                    throw new Views.WindowManagerBadTokenException("Unable to add window -- token null is not valid; is your activity running?");
                }

                LastShown = dialog;
                Console.WriteLine("alert: " + dialog.Title + ": " + dialog.Message + " [" + dialog.PositiveButtonText + "]");
                return dialog;
            }
        }
    }
}
