/*
 * Handles the download-complete broadcast for a file queued by the web view renderer and opens the
 * downloaded file in another app. OnReceive unregisters the receiver, reads the download id and
 * queries DownloadManager for that row. When the status is successful and a local URI is present,
 * a file URI is converted into a FileProvider content URI and a view intent is started.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Widget;
using AndroidX.Core.Content;
using Java.IO;

namespace Core.Droid.Renderers
{
    class DownloadReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // Unregistering first means each receiver handles a single broadcast, matching the
            // renderer's one receiver per download.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.UnregisterReceiver(this);

            // -1 is the fallback when the intent carries no id, and such broadcasts are ignored.
            var downloadId = intent.GetLongExtra(DownloadManager.ExtraDownloadId, -1);

            if (downloadId == -1)
            {
                return;
            }

            AbrirArquivo(context, downloadId);
        }

        void AbrirArquivo(Context context, long downloadId)
        {
            var downloadManager = (DownloadManager)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetSystemService(Context.DownloadService);
            var query = new DownloadManager.Query();
            query.SetFilterById(downloadId);
            // A query filtered by one id returns at most one row; MoveToFirst is false when that
            // download no longer exists.
            ICursor c = downloadManager.InvokeQuery(query);

            if (c.MoveToFirst())
            {
                int status = c.GetInt(c.GetColumnIndex(DownloadManager.ColumnStatus));

                string uriString = c.GetString(c.GetColumnIndex(DownloadManager.ColumnLocalUri));

                // Downloads that failed, are still pending, or have no local URI are not opened.
                if (status == (int)DownloadStatus.Successful && uriString != null)
                {
                    AbrirArquivo(context, Uri.Parse(uriString));
                }
            }

            c.Close();
        }

        void AbrirArquivo(Context context, Uri uri)
        {
            if (uri == null)
                return;

            // Recent Android versions do not let a raw file URI be handed to other apps, so a file
            // path is wrapped in a content URI from the app's FileProvider. Its authority is the
            // package name plus .provider.
            if ("file" == uri.Scheme)
            {
                var file = new File(uri.Path);

                uri = FileProvider.GetUriForFile(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity,
                    Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.PackageName + ".provider", file);
            }

            Intent intent = new Intent(Intent.ActionView);
            intent.SetData(uri);
            // The read grant lets the receiving app open the content URI.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission);

            try
            {
                context.StartActivity(intent);
            }
            catch (System.Exception ex)
            {
                // StartActivity throws when no installed app can view the file; the error is
                // tracked and the user is asked to install a compatible app.
                Plugins.AnalyticsPlugin.Instance.TrackError(ex);

                Toast.MakeText(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext,
                    "Não foi possível abrir o arquivo. Verifique se o dispositivo possui um aplicativo compatível para abrir o arquivo baixado.",
                    ToastLength.Long).Show();
            }
        }
    }
}
