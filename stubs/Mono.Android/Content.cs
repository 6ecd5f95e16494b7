// Stands in for Android.Content (Context, Intent, receivers, clipboard) and Android.Content.PM/Res of Mono.Android.
// One phone: what a Context keeps (started activities, receivers, the clip) is static and readable by the phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";
        public const string DownloadService = "download";
        public const string NotificationService = "notification";

        // The app's package (the manifest's), the intents started so far, and who starts an explicit activity intent (the phone).
        public static string AppPackageName = "com.talvaren.app";
        public static readonly List<Intent> StartedIntents = new List<Intent>();
        public static Action<Intent> ActivityLauncher;
        public static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> Receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();

        public Context() { }
        public Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public virtual Context ApplicationContext => Application.Context;
        public virtual string PackageName => AppPackageName;
        public virtual PackageManager PackageManager => new PackageManager();
        public virtual AssetManager Assets => new AssetManager();
        public virtual ContentResolver ContentResolver => new ContentResolver();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ClipboardService: return new ClipboardManager();
                case DownloadService: return DownloadManager.Instance;
                case NotificationService: return new NotificationManager(this);
                // Any other name gives null in this stub, while Android returns a manager for each
                // of its system services, such as connectivity or alarm.
                default: return null;
            }
        }

        // App-specific external storage: <storage>/Android/data/<package>/files/<type>, created on demand.
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "Android", "data", PackageName, "files", type ?? "");
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        public virtual void StartActivity(Intent intent)
        {
            if (intent.Component != null)
            {
                if (ActivityLauncher == null) throw new ActivityNotFoundException("No activity for " + intent.Component.ClassName);
                lock (StartedIntents) StartedIntents.Add(intent);
                ActivityLauncher(intent);
                return;
            }
            // An implicit intent that resolves is only recorded in StartedIntents, and no activity
            // is launched for it; Android starts the matching app.
            if (intent.ResolveActivity(PackageManager) == null)
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            lock (StartedIntents) StartedIntents.Add(intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Receivers) Receivers.Add((receiver, filter, this));
            // This stub always returns null, while Android returns the current sticky broadcast
            // that matches the filter, such as the battery state, or null when there is none.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Receivers)
                if (Receivers.RemoveAll(r => r.Receiver == receiver) == 0) throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
        }

        public virtual void SendBroadcast(Intent intent)
        {
            List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> alvos;
            // Receivers match on the action alone, while Android also checks the filter's
            // categories, data and type.
            lock (Receivers) alvos = Receivers.Where(r => r.Filter.Actions.Contains(intent.Action)).ToList();
            // Delivery is synchronous on the sender's thread and finishes before SendBroadcast
            // returns, while Android queues it and calls OnReceive later on the main thread.
            foreach (var r in alvos) r.Receiver.OnReceive(r.Context, intent);
        }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException { public ActivityNotFoundException(string message) : base(message) { } }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1, NewDocument = 0x80000, ClearTop = 0x4000000, NewTask = 0x10000000, SingleTop = 0x20000000
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public string PackageName { get; }
        public string ClassName { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        Bundle _extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context context, System.Type type) { Component = new ComponentName(context.PackageName, type.FullName); }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        public List<string> Categories { get; } = new List<string>();
        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        public Intent SetType(string type) { Type = type; Data = null; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, Java.Lang.Object value) => Put(name, value);
        Intent Put(string name, object value) { (_extras ??= new Bundle()).Put(name, value); return this; }
        public string GetStringExtra(string name) => _extras?.GetString(name);
        public long GetLongExtra(string name, long defaultValue) => _extras?.Get(name) is long l ? l : defaultValue;

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra("android.intent.extra.TITLE", title);

        // Explicit intents name their activity; others go to an app of the phone that opens their type or scheme, or nowhere (null).
        public ComponentName ResolveActivity(PackageManager pm)
        {
            if (Component != null) return Component;
            var tipo = Type ?? (Data != null ? Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(Data.Path ?? "").TrimStart('.').ToLowerInvariant()) : null);
            var app = pm.AppFor(tipo, Data?.Scheme);
            // The component's class name here is the intent's action, while on Android it is the
            // class of the resolved activity.
            return app == null ? null : new ComponentName(app, Action);
        }

        public override string ToString() => $"Intent {{ act={Action} dat={Data} typ={Type} flg=0x{(int)Flags:x} }}";
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Actions.Add(action); }
        public List<string> Actions { get; } = new List<string>();
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ClipData : Java.Lang.Object
    {
        public string Label { get; private set; }
        public string Text { get; private set; }
        public static ClipData NewPlainText(string label, string text) => new ClipData { Label = label, Text = text };
    }

    public class ClipboardManager : Java.Lang.Object
    {
        // The phone's clipboard.
        public static ClipData Clip;
        public ClipData PrimaryClip { get => Clip; set => Clip = value; }
    }
}

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        // What the phone's apps open: MIME types ("application/pdf", "image/*", "*/*") and URI schemes ("https").
        public static readonly List<string> Openable = new List<string>();

        internal string AppFor(string type, string scheme)
        {
            lock (Openable)
                return Openable.FirstOrDefault(o => o == scheme || (type != null && (o == "*/*" || o == type || (o.EndsWith("/*") && type.StartsWith(o.Substring(0, o.Length - 1))))));
        }
    }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800 }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        // The app's assets folder (fonts, ...).
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Assets");
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Folder, fileName));
    }
}
