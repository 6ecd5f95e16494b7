/*
 * Android renderer for the shared WebView control that configures the native view, wires up file
 * uploads and downloads, and exposes navigation to the shared element. Setup runs only when both
 * the native control and a new element are present: it resolves services, applies settings and
 * installs command delegates. Uploads pass through CustomWebChromeClient into a system picker,
 * whose result returns through ActivityResultListener and is matched by FileChooserRequestCode.
 * Downloads check storage permission, are queued with DownloadManager using the page's cookies,
 * and register a DownloadReceiver that opens the file once it finishes.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Autofac;
using Core.Controls;
using Core.Droid.Renderers;
using Core.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Environment = Android.OS.Environment;

[assembly: ExportRenderer(typeof(Core.Controls.WebView), typeof(DefaultWebViewRenderer))]

namespace Core.Droid.Renderers
{
    public class DefaultWebViewRenderer : WebViewRenderer, IDownloadListener
    {
        /// <summary>
        /// Request code given to StartActivityForResult for the picker. ActivityResultListener
        /// compares results against this value, so both sides depend on it.
        /// </summary>
        public static int FileChooserRequestCode = 1;

        private IPermissao _permissao;
        private INavigationRepository _navigation;

        /// <summary>
        /// Constructor for the Android runtime's JNI handle pattern; it binds the renderer to the
        /// application context.
        /// </summary>
        public DefaultWebViewRenderer(IntPtr handle, JniHandleOwnership transfer)
            : base(Android.App.Application.Context)
        {
        }
        public DefaultWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // Setup is skipped when the native control is missing or when the element is being
            // detached, since NewElement is then null.
            if (Control != null && e.NewElement != null)
            {
                Initialize((Controls.WebView)e.NewElement);
            }
        }

        private void Initialize(Controls.WebView element)
        {
            InitializeDependencies();
            InitializeSettings();
            InitializeCommands(element);
        }

        private void InitializeDependencies()
        {
            // Each service is resolved from a new lifetime scope of the shared application
            // container.
            _permissao = App.Container.BeginLifetimeScope().Resolve<IPermissao>();
            _navigation = App.Container.BeginLifetimeScope().Resolve<INavigationRepository>();
        }

        private void InitializeSettings()
        {
            Control.Settings.AllowUniversalAccessFromFileURLs = true;
            Control.Settings.JavaScriptEnabled = true;
            Control.Settings.MinimumFontSize = 0;
            // Built-in zoom allows pinch gestures, while setting DisplayZoomControls to false
            // hides the on-screen zoom buttons.
            Control.Settings.BuiltInZoomControls = true;
            Control.Settings.DisplayZoomControls = false;
            Control.Settings.DomStorageEnabled = true;
            Control.Settings.AllowFileAccess = true;

            // The renderer itself is the download listener, so every download the page starts
            // arrives in OnDownloadStart.
            Control.SetDownloadListener(this);
            Control.SetWebChromeClient(CreateClient());

            // The wide viewport is enabled only on versions below API 21 (Lollipop).
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                Control.Settings.UseWideViewPort = true;
            }
        }

        private CustomWebChromeClient CreateClient()
        {
            return new CustomWebChromeClient(
                async (upload) =>
                {
                    try
                    {
                        var intent = new Intent(Intent.ActionGetContent);
                        intent.AddCategory(Intent.CategoryOpenable);
                        intent.SetType("*/*");

                        // The picker opens only when the current activity is MainActivity, because
                        // the listener relies on that activity's ActivityResult event.
                        if (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity is MainActivity activity)
                        {
                            // The listener is created before the picker starts, so its
                            // subscription is already in place when the result arrives.
                            var listener = new ActivityResultListener(activity);
                            activity.StartActivityForResult(Intent.CreateChooser(intent, "Seletor de Arquivos"), FileChooserRequestCode);

                            var result = await listener.Task;

                            if (result.success)
                            {
                                var data = result.intent;
                                // The WebView expects an array of URIs, so the single picked file
                                // is passed as a one-element array.
                                upload.OnReceiveValue(new Android.Net.Uri[] { data.Data });
                                return;
                            }
                        }

                        // A cancelled or unavailable picker answers with no file, so the page can
                        // open the chooser again.
                        upload.OnReceiveValue(null);
                    }
                    catch (Exception ex)
                    {
                        // On an exception the error is tracked and a toast asks the user to try
                        // again later.
                        Plugins.AnalyticsPlugin.Instance.TrackError(ex);

                        Toast.MakeText(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext,
                            "Não foi possível realizar o upload do arquivo. Favor tente novamente em alguns instantes.",
                            ToastLength.Long).Show();
                    }
                });
        }

        private void InitializeCommands(Controls.WebView element)
        {
            // Each delegate reads Control when it is called and checks it for null, because the
            // shared element can outlive its native view.
            element.RefreshCommand = () =>
            {
                Control?.Reload();
            };

            element.GoBackCommand = () =>
            {
                var control = Control;

                if (control == null)
                    return;

                if (control.CanGoBack())
                {
                    control.GoBack();
                }
            };

            element.CanGoBackFunction = () =>
            {
                var control = Control;

                if (control == null)
                    return false;

                return control.CanGoBack();
            };

            element.GoForwardCommand = () =>
            {
                var control = Control;

                if (control == null)
                    return;

                if (control.CanGoForward())
                {
                    control.GoForward();
                }
            };

            element.CanGoForwardFunction = () =>
            {
                var control = Control;

                if (control == null)
                    return false;

                return control.CanGoForward();
            };
        }

        /// <summary>
        /// IDownloadListener requires a void method, so this async void method forwards to the
        /// awaitable version.
        /// </summary>
        public async void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
        {
            await OnDownloadStartAsync(url, userAgent, contentDisposition, mimetype, contentLength);
        }

        public async Task OnDownloadStartAsync(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
        {
            var hasPermissao = await _permissao.Verificar<Xamarin.Essentials.Permissions.BasePermission>(Core.Plugins.PermissaoPlugin.STORAGE);

            if (!hasPermissao)
            {
                // Without permission, the page is reloaded and a modal asking for storage access
                // is shown. The download is not queued and has to be started again.
                Control.Reload();

                await _navigation.PushModalAsync<Core.ViewModels.SolicitarStorageViewModel>(string.Empty);

                return;
            }

            var fileName = TryGetCorretFilename(url, contentDisposition, mimetype);

            var request = new DownloadManager.Request(Android.Net.Uri.Parse(url));

            // The WebView's cookies for this URL and its user agent are copied onto the request,
            // so the server sees the same session as the page.
            var cookie = Android.Webkit.CookieManager.Instance.GetCookie(url);
            request.AddRequestHeader("Cookie", cookie);
            request.AddRequestHeader("User-Agent", userAgent);
            request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);

            var dm = (DownloadManager)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetSystemService(Context.DownloadService);

            // The file is saved to the public Downloads directory under the name chosen above.
            request.SetDestinationInExternalPublicDir(Environment.DirectoryDownloads, fileName);

            // A new receiver is registered for each download to catch the download-complete
            // broadcast; it unregisters itself when it fires.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RegisterReceiver(new DownloadReceiver(), new IntentFilter(DownloadManager.ActionDownloadComplete));

            dm.Enqueue(request);

            Control.Reload();

            Toast.MakeText(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, "O download do arquivo está sendo realizado.", ToastLength.Long).Show();
        }

        /// <summary>
        /// Takes the name from the text after filename= in Content-Disposition, then strips quotes,
        /// semicolons and any directory part. Example: attachment; filename="docs/report.pdf"
        /// splits into a second part "docs/report.pdf", which becomes docs/report.pdf and then
        /// report.pdf. A header without filename= has no second part, so the indexing throws; that
        /// case, and a null header, falls back to URLUtil.GuessFileName.
        /// </summary>
        string TryGetCorretFilename(string url, string contentDisposition, string mimetype)
        {
            try
            {
                var content = contentDisposition.Split("filename=");
                var nome = content[1].Replace("filename=", "").Replace("\"", "").Replace(";", "").Trim();
                // Keeping only the text after the last slash or backslash reduces the name to a
                // single path segment.
                nome = nome.Substring(nome.LastIndexOfAny(new[] { '/', '\\' }) + 1).Trim();

                // An empty name, "." and ".." are not usable file names, so they fall back to the
                // guessed name.
                if (nome.Length == 0 || nome == "." || nome == "..")
                {
                    return URLUtil.GuessFileName(url, contentDisposition, mimetype);
                }

                return nome;
            }
            catch
            {
                return URLUtil.GuessFileName(url, contentDisposition, mimetype);
            }
        }
    }
}
