/*
 * Fetches the Firebase registration token through the FirebaseInstanceId API, awaiting the Java
 * task via AsAsync. On any error it reports to analytics and returns null, so callers must handle
 * a missing token. SolicitarPermissao always returns true without prompting the user.
 */
using Android.Gms.Extensions;
using Core.Interfaces;
using Core.Plugins;
using System;
using System.Threading.Tasks;

namespace Core.Droid.Services
{
    public class PushNotificationService : IPushNotification
    {
        public async Task<string> GetTokenAsync()
        {
            string token = null;
            try
            {
                Firebase.Iid.IInstanceIdResult result = await Firebase.Iid.FirebaseInstanceId.Instance.GetInstanceId().AsAsync<Firebase.Iid.IInstanceIdResult>();
                token = result.Token;
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }

            return token;
        }

        public async Task<bool> SolicitarPermissao()
        {
            return await Task.FromResult(true);
        }
    }
}
