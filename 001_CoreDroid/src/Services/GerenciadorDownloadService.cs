/*
 * Downloads a file through Android's DownloadManager into a caller-chosen directory and reports
 * progress and completion through delegates passed to Baixar. Baixar resolves and creates the
 * directory through IDiretorio and deletes any file already at the destination. It then enqueues
 * the request and returns the id as a string. A background task polls that id, calling the
 * progress delegate each pass and the finish delegate once on success or failure. Cancelar removes
 * the download by that id, which empties the query and ends polling without calling either
 * delegate.
 */
using Android.App;
using Android.Net;
using Android.Util;
using Core.Delegates;
using Core.Enums;
using Core.Interfaces;
using Core.Plugins;
using Java.IO;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Core.Droid.Services
{
    public class GerenciadorDownloadService : IGerenciadorDownload
    {
        private IDiretorio _diretorio;

        public GerenciadorDownloadService(IDiretorio diretorio)
        {
            _diretorio = diretorio;
        }



        /// <summary>
        /// Both delegates may be null; the notify helpers then skip the call.
        /// </summary>
        public string Baixar(TipoDownloadEnum tipoDownload, string url, string diretorioArquivo, string nomeArquivo,
                              AtualizaProgressoDownloadDelegate atualizaProgressoDownloadDelegate,
                              FinalizaDownloadDelegate finalizaDownloadDelegate)
        {
            string downloadId = null;

            try
            {
                var arquivoCaminho = _diretorio.CarregarDiretorioDownload(diretorioArquivo);

                if (!Directory.Exists(arquivoCaminho))
                {
                    Directory.CreateDirectory(arquivoCaminho);
                }

                var destArquivo = System.IO.Path.Combine(arquivoCaminho, nomeArquivo);

                // Removing an earlier copy lets the download land on a fresh file at this exact
                // path.
                if (System.IO.File.Exists(destArquivo))
                    System.IO.File.Delete(destArquivo);

                var downloadUri = Android.Net.Uri.Parse(url);
                DownloadManager.Request request = new DownloadManager.Request(downloadUri);

                request.SetTitle(nomeArquivo);
                request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
                request.SetDestinationUri(Android.Net.Uri.FromFile(new Java.IO.File(destArquivo)));

                DownloadManager manager = (DownloadManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.DownloadService);
                // Enqueue returns at once; the download id is also the key for polling and for
                // Cancelar.
                long downloadIdEnqueue = manager.Enqueue(request);

                downloadId = downloadIdEnqueue.ToString();

                // Polling runs on a thread-pool thread, so both delegates are called off the UI
                // thread. Any UI work inside them must be marshalled to the main thread.
                Task.Run(() =>
                {
                    var isDownloading = true;

                    while (isDownloading)
                    {
                        DownloadManager.Query query = new DownloadManager.Query();
                        query.SetFilterById(downloadIdEnqueue);

                        Android.Database.ICursor cursor = manager.InvokeQuery(query);

                        // If the download was cancelled the row is gone and this cursor is empty, so
                        // polling ends.
                        if (!cursor.MoveToFirst())
                        {
                            cursor.Close();
                            break;
                        }

                        long totalBytes = cursor.GetLong(cursor.GetColumnIndex(DownloadManager.ColumnTotalSizeBytes));
                        long downloadedBytes = cursor.GetLong(cursor.GetColumnIndex(DownloadManager.ColumnBytesDownloadedSoFar));

                        // DownloadManager reports -1 while the total size is still unknown. It
                        // becomes 0, so the percentage passed on is 0.
                        if (totalBytes == -1)
                            totalBytes = 0;

                        // A failure ends polling like a success and also calls the finish delegate,
                        // so the caller stops waiting; the file is then missing.
                        if (cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus)) == (int)DownloadStatus.Failed)
                        {
                            isDownloading = false;
                        }

                        if (!isDownloading || cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus)) == (int)DownloadStatus.Successful)
                        {
                            isDownloading = false;

                            // The finish delegate receives only the id, the same for success and
                            // failure.
                            this.NotificarFinalDownload(downloadId, finalizaDownloadDelegate);
                        }
                        else
                        {
                            // Called on every pass while the status is pending, running or paused.
                            this.NotificarProgressoDownload(downloadId, downloadedBytes, totalBytes, atualizaProgressoDownloadDelegate);
                        }

                        // A new cursor is opened each pass, so each one is closed before the next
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

        public async Task Cancelar(TipoDownloadEnum tipoDownload, string idDownload)
        {
            DownloadManager manager = (DownloadManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.DownloadService);

            // Convert.ToInt64 throws FormatException for an id that is not the numeric string
            // returned by Baixar.
            await Task.FromResult(manager.Remove(Convert.ToInt64(idDownload)));
        }


        private void NotificarProgressoDownload(string idDownload, long totalBytesRecebidos, long totalBytesGeral,
                                                AtualizaProgressoDownloadDelegate atualizaProgressoDownloadDelegate)
        {
            // Without a progress delegate the update is dropped.
            if (atualizaProgressoDownloadDelegate == null) return;

            if (totalBytesGeral == -1)
                totalBytesGeral = 0;

            // Percentage is a fraction, e.g. 300 of 1200 bytes gives 0.25; with a total of 0 it
            // stays 0.
            atualizaProgressoDownloadDelegate(idDownload, totalBytesRecebidos, totalBytesGeral, totalBytesGeral > 0 ? (double)totalBytesRecebidos / (double)totalBytesGeral : 0);
        }

        private void NotificarFinalDownload(string idDownload, FinalizaDownloadDelegate finalizaDownloadDelegate)
        {
            // Without a finish delegate completion is not reported.
            if (finalizaDownloadDelegate == null) return;

            finalizaDownloadDelegate(idDownload);
        }
    }
}
