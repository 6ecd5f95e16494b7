// Stands in for Android.App.DownloadManager and Android.Database.ICursor of Mono.Android: each request is
// really downloaded (HttpClient) into its destination on a background task; the cursor reports its row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Database;

namespace Android.App
{
    public enum DownloadVisibility { Visible = 0, VisibleNotifyCompleted = 1, Hidden = 2, VisibleNotifyOnlyCompletion = 3 }
    public enum DownloadStatus { Pending = 1, Running = 2, Paused = 4, Successful = 8, Failed = 16 }

    public class DownloadManager : Java.Lang.Object
    {
        public const string ColumnStatus = "status";
        public const string ColumnTotalSizeBytes = "total_size";
        public const string ColumnBytesDownloadedSoFar = "bytes_so_far";
        public const string ColumnLocalUri = "local_uri";
        public const string ActionDownloadComplete = "android.intent.action.DOWNLOAD_COMPLETE";
        public const string ExtraDownloadId = "extra_download_id";

        public class Download
        {
            public long Id;
            public Request Request;
            public string LocalPath;
            public volatile DownloadStatus Status = DownloadStatus.Pending;
            public long TotalSize = -1, BytesSoFar;
            internal CancellationTokenSource Cancel = new CancellationTokenSource();
        }

        public class Request : Java.Lang.Object
        {
            public Request(Android.Net.Uri uri) { Uri = uri; }
            public Android.Net.Uri Uri { get; }
            public string Title { get; private set; }
            public DownloadVisibility Visibility { get; private set; }
            public string DestinationPath { get; private set; }
            public List<KeyValuePair<string, string>> Headers { get; } = new List<KeyValuePair<string, string>>();
            public Request SetTitle(string title) { Title = title; return this; }
            /// <summary>
            /// The visibility is only stored and the stub shows no download notification, while
            /// Android shows one unless Hidden is set.
            /// </summary>
            public Request SetNotificationVisibility(DownloadVisibility visibility) { Visibility = visibility; return this; }
            public Request AddRequestHeader(string header, string value) { Headers.Add(new KeyValuePair<string, string>(header, value ?? "")); return this; }
            public Request SetDestinationUri(Android.Net.Uri uri) { DestinationPath = uri.Path; return this; }
            public Request SetDestinationInExternalPublicDir(string dirType, string subPath)
            {
                var dir = Android.OS.Environment.GetExternalStoragePublicDirectory(dirType).Path;
                Directory.CreateDirectory(dir);
                DestinationPath = Path.Combine(dir, subPath);
                return this;
            }
        }

        public class Query : Java.Lang.Object
        {
            internal long[] Ids = new long[0];
            public Query SetFilterById(params long[] ids) { Ids = ids; return this; }
        }

        // The phone's downloads by id (removed ones are gone); HttpClient does the fetching.
        public static readonly Dictionary<long, Download> Downloads = new Dictionary<long, Download>();
        public static HttpClient Http = new HttpClient();
        static long _ultimoId;
        internal static DownloadManager Instance { get; } = new DownloadManager();

        public long Enqueue(Request request)
        {
            var d = new Download { Id = Interlocked.Increment(ref _ultimoId), Request = request };
            d.LocalPath = request.DestinationPath ?? Path.Combine(Path.GetTempPath(), "download-" + d.Id);
            lock (Downloads) Downloads[d.Id] = d;
            Task.Run(() => Baixar(d));
            return d.Id;
        }

        static async Task Baixar(Download d)
        {
            try
            {
                var msg = new HttpRequestMessage(HttpMethod.Get, d.Request.Uri.ToString());
                foreach (var h in d.Request.Headers) if (h.Value.Length > 0) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var resp = await Http.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, d.Cancel.Token))
                {
                    resp.EnsureSuccessStatusCode();
                    d.TotalSize = resp.Content.Headers.ContentLength ?? -1;
                    d.Status = DownloadStatus.Running;
                    using (var origem = await resp.Content.ReadAsStreamAsync())
                    using (var destino = File.Create(d.LocalPath))
                    {
                        var buffer = new byte[16384];
                        int n;
                        while ((n = await origem.ReadAsync(buffer, 0, buffer.Length, d.Cancel.Token)) > 0)
                        {
                            await destino.WriteAsync(buffer, 0, n);
                            Interlocked.Add(ref d.BytesSoFar, n);
                        }
                    }
                }
                d.Status = DownloadStatus.Successful;
            }
            catch (Exception)
            {
                if (d.Cancel.IsCancellationRequested) { try { File.Delete(d.LocalPath); } catch (IOException) { } return; }
                d.Status = DownloadStatus.Failed;
            }
            Application.Context.SendBroadcast(new Intent(ActionDownloadComplete).PutExtra(ExtraDownloadId, d.Id));
        }

        public int Remove(params long[] ids)
        {
            var removidos = 0;
            foreach (var id in ids)
            {
                Download d;
                lock (Downloads) if (Downloads.TryGetValue(id, out d)) Downloads.Remove(id);
                if (d == null) continue;
                d.Cancel.Cancel();
                if (d.Status == DownloadStatus.Successful) File.Delete(d.LocalPath);
                removidos++;
            }
            return removidos;
        }

        public ICursor InvokeQuery(Query query)
        {
            // A query is a call into the system's download provider; it takes a moment.
            Thread.Sleep(10);
            List<Download> linhas;
            lock (Downloads) linhas = query.Ids.Where(Downloads.ContainsKey).Select(id => Downloads[id]).ToList();
            // Only these four columns exist, so GetColumnIndex gives -1 for any other column of
            // Android's download cursor, such as reason, title or media type, and reading that
            // index throws.
            return new Cursor(new[] { ColumnStatus, ColumnTotalSizeBytes, ColumnBytesDownloadedSoFar, ColumnLocalUri },
                linhas.Select(d => new object[] { (long)d.Status, Interlocked.Read(ref d.TotalSize), Interlocked.Read(ref d.BytesSoFar),
                    d.Status == DownloadStatus.Successful ? Android.Net.Uri.FromFile(new Java.IO.File(d.LocalPath)).ToString() : null }).ToList());
        }
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        string GetString(int columnIndex);
        void Close();
    }

    public class CursorIndexOutOfBoundsException : Java.Lang.RuntimeException { public CursorIndexOutOfBoundsException(string message) : base(message) { } }

    class Cursor : Java.Lang.Object, ICursor
    {
        readonly string[] _colunas;
        readonly List<object[]> _linhas;
        int _pos = -1;
        public Cursor(string[] colunas, List<object[]> linhas) { _colunas = colunas; _linhas = linhas; }
        public bool MoveToFirst() { _pos = 0; return _linhas.Count > 0; }
        public int GetColumnIndex(string columnName) => Array.IndexOf(_colunas, columnName);
        object Valor(int i) => _pos >= 0 && _pos < _linhas.Count ? _linhas[_pos][i] : throw new CursorIndexOutOfBoundsException($"Index {_pos} requested, with a size of {_linhas.Count}");
        public int GetInt(int columnIndex) => Valor(columnIndex) is long l ? (int)l : 0;
        public long GetLong(int columnIndex) => Valor(columnIndex) is long l ? l : 0;
        public string GetString(int columnIndex) => Valor(columnIndex)?.ToString();
        /// <summary>
        /// Close and Dispose do nothing here, so the cursor stays readable after them, while
        /// Android throws when a closed cursor is read.
        /// </summary>
        public void Close() { }
        public void Dispose() { }
    }
}
