/*
 * Chrome client for the WebView that hands file-upload requests to a supplied action and loads
 * new-window links into the same view.
 */
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using System;

namespace Core.Droid.Renderers
{
    class CustomWebChromeClient : WebChromeClient
    {
        Action<IValueCallback> _callback;

        public CustomWebChromeClient(Action<IValueCallback> callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// Returning true tells the WebView that the app now owns filePathCallback and will call
        /// OnReceiveValue on it.
        /// </summary>
        public override bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
        {
            _callback.Invoke(filePathCallback);
            return true;
        }

        /// <summary>
        /// The hit-test extra holds the URL under the tapped link, and that URL is loaded here.
        /// Returning false means no separate window is created.
        /// </summary>
        public override bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg)
        {
            var result = view.GetHitTestResult();
            var data = result.Extra;

            if (data != null)
            {
                view.LoadUrl(data);
            }

            return false;
        }
    }
}
