// Stands in for Firebase Messaging, Firebase Iid and Google Play services tasks (Android.Gms.Tasks, Android.Gms.Extensions):
// the phone delivers a RemoteMessage to the messaging service; the instance id gives the phone's token.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnNewToken(string token) { }
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification _notification;

        // A message as the phone receives it: its data pairs and, when sent with one, the notification payload.
        public RemoteMessage(IDictionary<string, string> data, string notificationTitle = null, string notificationBody = null)
        {
            Data = new Dictionary<string, string>(data ?? new Dictionary<string, string>());
            if (notificationTitle != null || notificationBody != null) _notification = new Notification { Title = notificationTitle, Body = notificationBody };
        }

        public IDictionary<string, string> Data { get; }
        public Notification GetNotification() => _notification;

        public class Notification : Java.Lang.Object
        {
            public string Title { get; internal set; }
            public string Body { get; internal set; }
        }
    }
}

namespace Firebase.Iid
{
    public interface IInstanceIdResult
    {
        string Id { get; }
        string Token { get; }
    }

    public class FirebaseInstanceId : Java.Lang.Object
    {
        class Resultado : Java.Lang.Object, IInstanceIdResult { public string Id { get; set; } public string Token { get; set; } }

        // The phone's installation id and push token; null token means the phone cannot get one.
        public static string DeviceId = Guid.NewGuid().ToString("N").Substring(0, 11);
        public static string DeviceToken = DeviceId + ":" + Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public Android.Gms.Tasks.Task GetInstanceId()
            => DeviceToken == null
                ? new Android.Gms.Tasks.Task(null, new Java.Lang.Exception("SERVICE_NOT_AVAILABLE"))
                : new Android.Gms.Tasks.Task(new Resultado { Id = DeviceId, Token = DeviceToken }, null);
    }
}

namespace Android.Gms.Tasks
{
    public class Task : Java.Lang.Object
    {
        public Task(Java.Lang.Object result, Exception exception) { Result = result; Exception = exception; }
        public Java.Lang.Object Result { get; }
        public Exception Exception { get; }
        public bool IsSuccessful => Exception == null;
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static System.Threading.Tasks.Task<TResult> AsAsync<TResult>(this Android.Gms.Tasks.Task task) where TResult : class
            => task.IsSuccessful ? System.Threading.Tasks.Task.FromResult(task.Result as TResult) : System.Threading.Tasks.Task.FromException<TResult>(task.Exception);
    }
}
