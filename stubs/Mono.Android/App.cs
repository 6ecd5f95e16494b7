// Stands in for Android.App and Android.OS of Mono.Android: application, activities (the phone drives their lifecycle
// through the public Perform* methods), services, notifications, pending intents, attributes; bundles, build, storage.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Application : Context
    {
        public Application() { }
        public Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
        // The running app's context (the phone sets it when it starts the app).
        public static Context Context { get; set; } = new Application();
        public override Context ApplicationContext => this;
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Activity : Context
    {
        public Intent Intent { get; set; }
        public Android.Views.Window Window { get; } = new Android.Views.Window();
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        // The system's side: the phone calls these as Android would.
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformStart() => OnStart();
        public void PerformResume() => OnResume();
        public void PerformPause() => OnPause();
        public void PerformStop() => OnStop();
        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        public void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        // Recorded (with its request code as the extra "requestCode"); the phone answers through PerformActivityResult.
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            // Android puts no such requestCode extra on the intent, so the intent here carries one
            // entry more than on a device.
            intent.PutExtra("requestCode", (long)requestCode);
            lock (StartedIntents) StartedIntents.Add(intent);
        }

        /// <summary>
        /// Only sets IsFinishing; on Android the activity is also closed and its lifecycle runs on
        /// to onDestroy, which nothing here triggers.
        /// </summary>
        public void Finish() => IsFinishing = true;
        public void FinishAffinity() => IsFinishing = true;
    }

    public class Service : Context { }

    public class PendingIntent : Java.Lang.Object
    {
        public Context Context { get; private set; }
        public Intent Intent { get; private set; }
        public int RequestCode { get; private set; }
        public PendingIntentFlags Flags { get; private set; }

        /// <summary>
        /// Always makes a new PendingIntent and only stores the flags; on Android a matching
        /// existing one is reused, updated or canceled according to them.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent { Context = context, Intent = intent, RequestCode = requestCode, Flags = flags };

        // Starts the activity with the intent's extras (a tap on the notification does this).
        public void Send() => Context.StartActivity(Intent.AddFlags(ActivityFlags.NewTask));
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000, Immutable = 0x4000000 }

    public class Notification : Java.Lang.Object
    {
        public int Id { get; internal set; }
        public string ChannelId { get; internal set; }
        public int SmallIcon { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public string BigText { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public Android.Net.Uri Sound { get; internal set; }
        public long[] Vibrate { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        // The notifications on the phone's shade, oldest first; Posted tells the phone of each new one.
        public static readonly List<Notification> Active = new List<Notification>();
        public static event Action<Notification> Posted;

        internal NotificationManager(Context context) { }
        public static NotificationManager FromContext(Context context) => new NotificationManager(context);

        public void Notify(int id, Notification notification)
        {
            notification.Id = id;
            lock (Active) { Active.RemoveAll(n => n.Id == id); Active.Add(notification); }
            Posted?.Invoke(notification);
        }

        public void Cancel(int id) { lock (Active) Active.RemoveAll(n => n.Id == id); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _map = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle other) { foreach (var kv in other._map) _map[kv.Key] = kv.Value; }
        internal void Put(string key, object value) => _map[key] = value;
        public void PutString(string key, string value) => _map[key] = value;
        public object Get(string key) => _map.TryGetValue(key, out var v) ? v : null;
        public string GetString(string key) => Get(key) as string;
        public bool ContainsKey(string key) => _map.ContainsKey(key);
        public ICollection<string> KeySet() => new List<string>(_map.Keys);
        public bool IsEmpty => _map.Count == 0;
    }

    public class Message : Java.Lang.Object { }

    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30 }

    public static class Build
    {
        /// <summary>
        /// SdkInt defaults to R and can be set; on a device it is the running system's version and
        /// cannot be set.
        /// </summary>
        public static class VERSION
        {
            // The phone's Android version.
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;
        }
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";
        // The phone's shared storage (downloads, app-specific files); settable by the phone.
        public static Java.IO.File ExternalStorageDirectory { get; set; } = new Java.IO.File(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "sdcard"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Path.Combine(ExternalStorageDirectory.Path, type));
    }
}
