// Stands in for Android.Webkit and Android.Net of Mono.Android: a web view that keeps its settings, history and
// listeners (the phone fires downloads and file choosers through them) and tells its client each page it finished,
// cookies, MIME types, file names, URIs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _text;
        Uri(string text) { _text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + new System.Uri(System.IO.Path.GetFullPath(file.Path)).AbsolutePath);
        System.Uri Parsed => System.Uri.TryCreate(_text, UriKind.Absolute, out var u) ? u : null;
        public string Scheme => Parsed?.Scheme;
        public string Path => Parsed != null ? System.Uri.UnescapeDataString(Parsed.AbsolutePath) : _text;
        public override string ToString() => _text;
    }
}

namespace Android.Webkit
{
    public interface IValueCallback { void OnReceiveValue(Java.Lang.Object value); }

    public interface IDownloadListener { void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength); }

    public class WebSettings : Java.Lang.Object
    {
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public int MinimumFontSize { get; set; } = 8;
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public bool DomStorageEnabled { get; set; }
        public bool AllowFileAccess { get; set; }
        public bool UseWideViewPort { get; set; }
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 11) AppleWebKit/537.36 (KHTML, like Gecko) Mobile Safari/537.36";
    }

    public class WebView : Android.Views.View
    {
        readonly List<string> _history = new List<string>();
        int _atual = -1;

        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public IDownloadListener DownloadListener { get; private set; }
        public WebChromeClient ChromeClient { get; private set; }
        public WebViewClient Client { get; private set; }
        public string Url => _atual >= 0 ? _history[_atual] : null;
        public int Reloads { get; private set; }

        public void SetDownloadListener(IDownloadListener listener) => DownloadListener = listener;
        public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;
        public void SetWebViewClient(WebViewClient client) => Client = client;
        /// <summary>
        /// Unlike Android, where the page loads asynchronously and OnPageFinished comes later on
        /// the UI thread, this stub fetches nothing and calls the client before LoadUrl returns.
        /// </summary>
        public void LoadUrl(string url) { _history.RemoveRange(_atual + 1, _history.Count - _atual - 1); _history.Add(url); _atual++; Client?.OnPageFinished(this, Url); }
        /// <summary>
        /// Nothing is fetched again here: Reload only counts the call and reports the current URL
        /// as finished at once.
        /// </summary>
        public void Reload() { Reloads++; Client?.OnPageFinished(this, Url); }
        public bool CanGoBack() => _atual > 0;
        public void GoBack() { if (CanGoBack()) { _atual--; Client?.OnPageFinished(this, Url); } }
        public bool CanGoForward() => _atual < _history.Count - 1;
        public void GoForward() { if (CanGoForward()) { _atual++; Client?.OnPageFinished(this, Url); } }

        // What was last touched (a link the phone taps: Extra is its URL).
        public HitTestResult LastHit { get; set; } = new HitTestResult();
        public HitTestResult GetHitTestResult() => LastHit;

        public class HitTestResult : Java.Lang.Object
        {
            public string Extra { get; set; }
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;
        public virtual bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Android.OS.Message resultMsg) => false;

        public class FileChooserParams : Java.Lang.Object
        {
            public string[] AcceptTypes { get; set; } = new string[0];
        }
    }

    public class CookieManager : Java.Lang.Object
    {
        // The web view's cookies by host ("a=1; b=2").
        public static readonly Dictionary<string, string> Cookies = new Dictionary<string, string>();
        public static CookieManager Instance { get; } = new CookieManager();
        public string GetCookie(string url)
        {
            // Only the string stored under the URL's exact host is returned, with no domain or
            // path matching. Android's CookieManager also returns cookies set for a parent domain.
            // A URL that is not absolute gives null.
            lock (Cookies) return System.Uri.TryCreate(url, UriKind.Absolute, out var u) && Cookies.TryGetValue(u.Host, out var c) ? c : null;
        }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        /// <summary>
        /// Only these extensions are known in this stub, so any other gives null, while Android's
        /// table knows many more types.
        /// </summary>
        static readonly Dictionary<string, string> Tipos = new Dictionary<string, string>
        {
            ["pdf"] = "application/pdf", ["txt"] = "text/plain", ["html"] = "text/html", ["htm"] = "text/html", ["csv"] = "text/csv",
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif", ["webp"] = "image/webp",
            ["mp3"] = "audio/mpeg", ["mp4"] = "video/mp4", ["zip"] = "application/zip", ["rtf"] = "application/rtf",
            ["doc"] = "application/msword", ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["xls"] = "application/vnd.ms-excel", ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["ppt"] = "application/vnd.ms-powerpoint", ["pptx"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation",
        };
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();
        public string GetMimeTypeFromExtension(string extension) => extension != null && Tipos.TryGetValue(extension.ToLowerInvariant(), out var t) ? t : null;
        public string GetExtensionFromMimeType(string mimeType) => Tipos.FirstOrDefault(kv => kv.Value == mimeType).Key;
    }

    public static class URLUtil
    {
        // The name from Content-Disposition, else the URL's last segment, else "downloadfile"; an extension from the MIME type when it has none.
        public static string GuessFileName(string url, string contentDisposition, string mimeType)
        {
            string nome = null;
            var i = contentDisposition?.IndexOf("filename=", StringComparison.OrdinalIgnoreCase) ?? -1;
            if (i >= 0) nome = contentDisposition.Substring(i + 9).Split(';')[0].Trim().Trim('"');
            if (string.IsNullOrEmpty(nome) && System.Uri.TryCreate(url, UriKind.Absolute, out var u)) nome = System.Uri.UnescapeDataString(u.AbsolutePath.Split('/').Last());
            nome = Path.GetFileName(nome ?? "");
            if (nome.Length == 0) nome = "downloadfile";
            if (!nome.Contains('.')) nome += "." + (MimeTypeMap.Singleton.GetExtensionFromMimeType(mimeType) ?? "bin");
            return nome;
        }
    }
}
