/*
 * Receives Firebase Cloud Messaging messages and posts each one as a local notification that opens
 * MainActivity. OnMessageReceived passes every message to SendNotification. That method copies
 * each data pair into the activity intent as an extra and takes the title and body from the data.
 * If they are missing, it falls back to a fixed title and to the notification payload's body. It
 * then posts the notification under a random id. OnNewToken only reports exceptions to analytics
 * and hands the token to the base class.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Firebase.Messaging;
using AndroidX.Core.App;
using Core.Plugins;
using System;

namespace Core.Droid
{
    [Service]
    [IntentFilter(new string[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string TAG = "MyFirebaseMsgService";

        public override void OnNewToken(string p0)
        {
            try
            {
               
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }

            base.OnNewToken(p0);
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            SendNotification(message);
        }

        void SendNotification(RemoteMessage remoteMessage)
        {
            var parametros = remoteMessage.Data;

            var intent = new Intent(this, typeof(MainActivity));
            // SingleTop reuses MainActivity when it is already on top. The extras then arrive
            // through OnNewIntent instead of a new activity instance.
            intent.AddFlags(ActivityFlags.SingleTop);

            foreach (var key in parametros.Keys)
            {
                intent.PutExtra(key, parametros[key]);
            }

            // A fresh random request code stops this PendingIntent from matching an existing one
            // with other extras. OneShot lets it fire only once.
            var pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), intent, PendingIntentFlags.OneShot);

            var defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

            parametros.TryGetValue("title", out var titulo);
            parametros.TryGetValue("body", out var corpo);

            // A message with no "title" in its data still gets a visible heading.
            if (titulo == null)
                titulo = "Talvaren";

            // Without a data "body" this reads the notification payload; a data-only message
            // lacking "body" has none, and its notification shows no text.
            if (corpo == null)
                corpo = remoteMessage.GetNotification()?.Body;

            // BigTextStyle lets a long body expand past the single collapsed line.
            NotificationCompat.BigTextStyle style = new NotificationCompat.BigTextStyle();
            style.BigText(corpo);

            // On Android 8 and later the notification shows only if a channel with this id is
            // registered. The vibration pattern alternates wait and vibrate times in milliseconds.
            var notificationBuilder = new NotificationCompat.Builder(this, "notificacao_padrao")
                                            .SetSmallIcon(Resource.Drawable.notification_icon)
                                            .SetContentTitle(titulo)
                                            .SetContentText(corpo)
                                            .SetAutoCancel(true)
                                            .SetStyle(style)
                                            .SetSound(defaultSoundUri)
                                            .SetVibrate(new long[] { 1000, 1000, 1000, 1000, 1000 })
                                            .SetContentIntent(pendingIntent);

            var notificationManager = NotificationManager.FromContext(this);
            // A random id makes each message a separate notification instead of replacing the
            // previous one.
            notificationManager.Notify(new Random().Next(), notificationBuilder.Build());
        }
    }
}
