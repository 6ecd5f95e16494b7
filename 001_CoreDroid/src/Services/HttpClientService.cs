/*
 * Creates a new HttpClient on each call and picks the message handler by Android version:
 * ModernHttpClient's NativeMessageHandler below API 21 (Lollipop), and Xamarin's
 * AndroidClientHandler from Lollipop onward.
 */
using Acr.UserDialogs;
using Core.Interfaces;
using ModernHttpClient;
using System.Net.Http;
using Xamarin.Android.Net;

namespace Core.Droid.Services
{
    public class HttpClientService : IHttpClient
    {
        public HttpClient CriarInstancia()
        {
            if (IsAndroid4())
            {
                return new HttpClient(new NativeMessageHandler());
            }

            return new HttpClient(new AndroidClientHandler());
        }

        private bool IsAndroid4()
        {
            return Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop;
        }
    }
}
