// Stand-in for the Xamarin.Essentials package (the served 1.8.1 is a reference build that
// throws): only the members Core and CoreDroid use. What the real one asks the device, this one
// reads from DeviceState, which the stand-in phone and tests set.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The phone's state behind this assembly. Reset() restores the defaults.</summary>
    public static class DeviceState
    {
        public static NetworkAccess NetworkAccess;
        public static string Model, VersionString;
        /// <summary>Current status per permission type (Permissions.StorageWrite, Permissions.Camera). Default Denied.</summary>
        public static Dictionary<Type, PermissionStatus> Permission;
        /// <summary>What the user answers when asked for a permission not yet granted. Default Granted.</summary>
        public static Dictionary<Type, PermissionStatus> Answer;
        /// <summary>URI schemes or hosts some app can open. Default http and https (the browser).</summary>
        public static HashSet<string> Apps;
        /// <summary>Every Uri opened by Launcher or Browser, in order.</summary>
        public static List<Uri> Opened;

        static DeviceState() => Reset();

        public static void Reset()
        {
            NetworkAccess = NetworkAccess.Internet;
            Model = "Pixel 5";
            VersionString = "11";
            Permission = new Dictionary<Type, PermissionStatus> { [typeof(Permissions.StorageWrite)] = PermissionStatus.Denied, [typeof(Permissions.Camera)] = PermissionStatus.Denied };
            Answer = new Dictionary<Type, PermissionStatus> { [typeof(Permissions.StorageWrite)] = PermissionStatus.Granted, [typeof(Permissions.Camera)] = PermissionStatus.Granted };
            Apps = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "http", "https" };
            Opened = new List<Uri>();
        }

        internal static bool CanOpen(Uri uri) => uri.IsAbsoluteUri && (Apps.Contains(uri.Scheme) || Apps.Contains(uri.Host));

        /// <summary>Records the Uri, or throws as Android does when no app takes it.</summary>
        internal static void Open(Uri uri)
        {
            if (!CanOpen(uri))
                throw new InvalidOperationException($"No Activity found to handle Intent {{ act=android.intent.action.VIEW dat={uri.OriginalString} }}");
            lock (Opened) Opened.Add(uri);
        }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => DeviceState.NetworkAccess;
    }

    public readonly struct DevicePlatform
    {
        readonly string _name;
        DevicePlatform(string name) => _name = name;
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public override string ToString() => _name ?? "";
    }

    public readonly struct DeviceIdiom
    {
        readonly string _name;
        DeviceIdiom(string name) => _name = name;
        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
        public override string ToString() => _name ?? "";
    }

    public static class DeviceInfo
    {
        public static string Model => DeviceState.Model;
        public static string VersionString => DeviceState.VersionString;
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            public Task<PermissionStatus> CheckStatusAsync()
            {
                lock (DeviceState.Permission) return Task.FromResult(DeviceState.Permission[GetType()]);
            }

            /// <summary>Granted stays; otherwise the user's answer becomes the status.</summary>
            public Task<PermissionStatus> RequestAsync()
            {
                lock (DeviceState.Permission)
                {
                    var t = GetType();
                    if (DeviceState.Permission[t] != PermissionStatus.Granted)
                        DeviceState.Permission[t] = DeviceState.Answer[t];
                    return Task.FromResult(DeviceState.Permission[t]);
                }
            }
        }

        public class StorageWrite : BasePermission { }
        public class Camera : BasePermission { }
    }

    public static class Launcher
    {
        /// <summary>Throws ArgumentNullException for null, and when no app can open the Uri.</summary>
        public static Task OpenAsync(Uri uri)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            DeviceState.Open(uri);
            return Task.CompletedTask;
        }

        /// <summary>False, and nothing opened, when no app can open the Uri.</summary>
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            if (!DeviceState.CanOpen(uri)) return Task.FromResult(false);
            DeviceState.Open(uri);
            return Task.FromResult(true);
        }
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        /// <summary>As the real one: new Uri(uri) throws for a null or relative link; no app throws too.</summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            DeviceState.Open(new Uri(uri));
            return Task.CompletedTask;
        }
    }
}
