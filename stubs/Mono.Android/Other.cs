// Stands in for Android.Media, AndroidX (AppCompat activity, NotificationCompat, FileProvider) and
// Xamarin.Android.Net.AndroidClientHandler of Mono.Android.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Android.Media
{
    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
            => Android.Net.Uri.Parse("content://settings/system/" + (type == RingtoneType.Notification ? "notification_sound" : type == RingtoneType.Alarm ? "alarm_alert" : "ringtone"));
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity { }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Style : Java.Lang.Object { }

        public class BigTextStyle : Style
        {
            public string Text { get; private set; }
            public BigTextStyle BigText(string text) { Text = text; return this; }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification _n = new Notification();
            public Builder(Context context, string channelId) { _n.ChannelId = channelId; }
            public Builder SetSmallIcon(int icon) { _n.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { _n.Title = title; return this; }
            public Builder SetContentText(string text) { _n.Text = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { _n.AutoCancel = autoCancel; return this; }
            /// <summary>
            /// Only a BigTextStyle's text is kept, and any other style clears it instead of being
            /// applied as in AndroidX.
            /// </summary>
            public Builder SetStyle(Style style) { _n.BigText = (style as BigTextStyle)?.Text; return this; }
            public Builder SetSound(Android.Net.Uri sound) { _n.Sound = sound; return this; }
            public Builder SetVibrate(long[] pattern) { _n.Vibrate = pattern; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _n.ContentIntent = intent; return this; }
            /// <summary>
            /// Build returns the builder's one Notification, so calls made after Build change a
            /// notification that is already built, while AndroidX builds a new Notification on each
            /// call.
            /// </summary>
            public Notification Build() => _n;
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        // content://<authority>/root/<absolute path of the file>; GetFile maps it back.
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
            => Android.Net.Uri.Parse("content://" + authority + "/root" + new Uri(Path.GetFullPath(file.Path)).AbsolutePath);

        public static Java.IO.File GetFile(Android.Net.Uri uri)
            => uri.Scheme == "content" && uri.Path.StartsWith("/root/") ? new Java.IO.File(uri.Path.Substring(5)) : null;
    }
}

namespace Xamarin.Android.Net
{
    // A plain HttpClientHandler; a connection that fails surfaces as WebException, as on Android,
    // and so does every request while the phone has no network (Offline, set by the phone).
    public class AndroidClientHandler : HttpClientHandler
    {
        public static bool Offline;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (Offline) throw new WebException($"Unable to resolve host \"{request.RequestUri.Host}\": No address associated with hostname", WebExceptionStatus.NameResolutionFailure);
            try { return await base.SendAsync(request, cancellationToken); }
            catch (HttpRequestException e) { throw new WebException(e.Message, e, WebExceptionStatus.ConnectFailure, null); }
        }
    }
}
