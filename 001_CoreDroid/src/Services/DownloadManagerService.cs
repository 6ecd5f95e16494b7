/*
 * Starts downloads into the media directory through Android's DownloadManager and reports their
 * state via Xamarin.Forms MessagingCenter. Download resolves the directory through IDiretorio,
 * enqueues the request and returns the DownloadManager id as a string. A background task then
 * queries that id in a loop and sends a progress message each pass, plus one final message on
 * success or failure. Cancelar removes the download by the same id, which also ends the loop.
 * DownloadManagerBroadcast only tests for the download-complete action and takes no further step.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Util;
using Core.Interfaces;
using Core.Plugins;
using Java.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.Droid.Services
{
    public class DownloadManagerService : IDownloadManager
    {
        private readonly IDiretorio _diretorio;

        public DownloadManagerService(IDiretorio diretorio)
        {
            _diretorio = diretorio;
        }

        public async Task Cancelar(string downloadId)
        {
            DownloadManager manager = (DownloadManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.DownloadService);

            // Takes the string id returned by Download; a non-numeric value makes Convert.ToInt64
            // throw FormatException.
            await Task.FromResult(manager.Remove(Convert.ToInt64(downloadId)));
        }

        public string Download(string url, string nome)
        {
            string downloadId = null;

            try
            {
                var diretorio = AppConfig.DiretorioMidia;

                // Gives the absolute path of the relative media directory in external app storage.
                var arquivoCaminho = _diretorio.CarregarDiretorioDownload(diretorio);

                if (!Directory.Exists(arquivoCaminho))
                {
                    Directory.CreateDirectory(arquivoCaminho);
                }

                var downloadUri = Android.Net.Uri.Parse(url);
                DownloadManager.Request request = new DownloadManager.Request(downloadUri);

                request.SetTitle(nome);
                request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
                // The file lands in the media directory under the given name, for example <media
                // dir>/nome.
                request.SetDestinationUri(Android.Net.Uri.FromFile(new Java.IO.File(System.IO.Path.Combine(arquivoCaminho, nome))));
                DownloadManager manager = (DownloadManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.DownloadService);
                // Enqueue returns at once; the transfer runs inside the system download service.
                long downloadIdEnqueue = manager.Enqueue(request);

                downloadId = downloadIdEnqueue.ToString();

                // The task is not awaited, so Download returns the id right after enqueueing.
                // Exceptions thrown inside the loop do not reach the catch below.
                Task.Run(() =>
                {
                    var isDownloading = true;

                    while (isDownloading)
                    {
                        // A new query each pass reads fresh status and byte counts for this one
                        // id.
                        DownloadManager.Query query = new DownloadManager.Query();
                        query.SetFilterById(downloadIdEnqueue);

                        Android.Database.ICursor cursor = manager.InvokeQuery(query);

                        // A cancelled download removes its row, so the cursor can then be empty
                        // and polling ends.
                        if (!cursor.MoveToFirst())
                        {
                            cursor.Close();
                            break;
                        }

                        long totalBytes = cursor.GetLong(cursor.GetColumnIndex(DownloadManager.ColumnTotalSizeBytes));
                        long downloadedBytes = cursor.GetLong(cursor.GetColumnIndex(DownloadManager.ColumnBytesDownloadedSoFar));

                        // Total size is -1 until the server reports it; 0 is passed instead, and
                        // the percentage stays 0.
                        if (totalBytes == -1)
                            totalBytes = 0;

                        // A failure ends polling like a success and also sends the final message,
                        // so subscribers stop waiting; the file is then missing.
                        if (cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus)) == (int)DownloadStatus.Failed)
                        {
                            isDownloading = false;
                        }

                        // !isDownloading can only be true here through the Failed check just
                        // above.
                        if (!isDownloading || cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus)) == (int)DownloadStatus.Successful)
                        {
                            isDownloading = false;

                            this.AtualizaUI("DOWNLOAD_FINAL_MS_MATERIAL_APOIO", downloadId, downloadedBytes, totalBytes);
                        }
                        else
                        {
                            this.AtualizaUI("DOWNLOAD_PROGRESSO_MS_MATERIAL_APOIO", downloadId, downloadedBytes, totalBytes);
                        }

                        // Each pass opens a new cursor, so each one is closed before the next
                        // query.
                        cursor.Close();
                    }
                });
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                throw ex;
            }

            return downloadId;
        }

        private void AtualizaUI(string acao, string downloadId, long totalBytesWritten, long totalBytesExpectedToWrite)
        {
            Dictionary<string, object> dados = new Dictionary<string, object>();

            dados.Add("DOWNLOAD_ID", downloadId);
            // Fraction between 0 and 1, e.g. 512 of 2048 bytes gives 0.25; 0 while the total is unknown.
            dados.Add("DOWNLOAD_PORCENTAGEM", totalBytesExpectedToWrite > 0 ? (double)totalBytesWritten / (double)totalBytesExpectedToWrite : 0);
            dados.Add("DOWNLOAD_BAIXADO", totalBytesWritten);
            dados.Add("DOWNLOAD_TOTAL", totalBytesExpectedToWrite);

            // The sender is typed as object, so subscribers must subscribe with sender type
            // object, a Dictionary<string, object> argument and one of the two message names.
            MessagingCenter.Send((object)this, acao, dados);
        }
    }

    public class DownloadManagerBroadcast : BroadcastReceiver
    {
        public override void OnReceive(Android.Content.Context context, Intent intent)
        {
            // The completion broadcast is recognized but not acted on; completion is reported by
            // the polling loop instead.
            if (DownloadManager.ActionDownloadComplete.Equals(intent.Action))
            {
            }
        }
    }
}
