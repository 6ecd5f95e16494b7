// Stand-in for the Microsoft.AppCenter, .Analytics and .Crashes packages (not served here):
// only what Core/Plugins/AnalyticsPlugin.cs calls. Nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>Does nothing.</summary>
        public static void Start(string appSecret, params Type[] services) { }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>Named only as a service type for AppCenter.Start.</summary>
    public static class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        /// <summary>
        /// Writes the error and its properties to Console.Error. Never throws: it runs in catch
        /// blocks and on background threads.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            try
            {
                var props = properties == null ? "" : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
                Console.Error.WriteLine($"[Crashes.TrackError] {{{props}}} {exception}");
            }
            catch { }
        }
    }
}
