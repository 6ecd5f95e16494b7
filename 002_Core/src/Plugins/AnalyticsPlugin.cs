/*
 * Wraps App Center startup and error reporting in a lazily created single instance: Start
 * registers Analytics and Crashes, and TrackError forwards exceptions with extra properties to
 * Crashes.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace Core.Plugins
{
    public class AnalyticsPlugin
    {
        static AnalyticsPlugin _instance;
        public static AnalyticsPlugin Instance => _instance ?? (_instance = new AnalyticsPlugin());

        private AnalyticsPlugin() { }

        public void Start()
        {
            AppCenter.Start("android=<ANDROID_APP_SECRET>;ios=<IOS_APP_SECRET>", typeof(Analytics), typeof(Crashes));
        }

        public void TrackError(Exception exception)
        {
            TrackError(exception, new Dictionary<string, string>());
        }

        public void TrackError(Exception exception, Dictionary<string, string> properties)
        {
            // Add changes the caller's dictionary and throws if it already holds an app key, so a
            // dictionary that already went through here cannot be passed again.
            properties.Add("app", "Talvaren");

            Crashes.TrackError(exception, properties);
        }
    }
}
