// Stands in for Xamarin.Forms.Platform.Android (Forms.Init and the platform services Forms runs on):
// the phone's main thread is MainLoop, a queue and timers pumped by whoever runs the phone (its Program or a test).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            // Renderers and effects exported by the loaded assemblies (ExportRenderer, ExportEffect).
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }

        class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !MainLoop.IsMainThread;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);
            public void StartTimer(TimeSpan interval, Func<bool> callback) => MainLoop.StartTimer(interval, callback);
            public Ticker CreateTicker() => new LoopTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            public Color GetNamedColor(string name) => Color.Default;
            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var resposta = await new HttpClient().GetAsync(uri, cancellationToken);
                return resposta.IsSuccessStatusCode ? await resposta.Content.ReadAsStreamAsync() : null;
            }
            public IIsolatedStorageFile GetUserStoreForApplication() => new Armazenamento();
            public void OpenUriAction(Uri uri) => Context.StartActivity(new Intent(Intent.ActionView).SetData(global::Android.Net.Uri.Parse(uri.ToString())));
            public void QuitApplication() => (Context as global::Android.App.Activity)?.Finish();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

            // Android's text sizes, in dp.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Medium: return 18;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    default: return 14;
                }
            }
        }

        // The app's private store (image cache), in its personal folder.
        class Armazenamento : IIsolatedStorageFile
        {
            readonly string _raiz = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create), ".isolated-storage");
            string Caminho(string path) => Path.Combine(_raiz, path);
            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Caminho(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Caminho(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Caminho(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Caminho(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access, share));
        }

        // Animation frames every 16 ms on the main loop.
        class LoopTicker : Ticker
        {
            bool _ligado;
            protected override void EnableTimer()
            {
                if (_ligado) return;
                _ligado = true;
                MainLoop.StartTimer(TimeSpan.FromMilliseconds(16), () => { if (_ligado) SendSignals(); return _ligado; });
            }
            protected override void DisableTimer() => _ligado = false;
        }

        // The device styles Forms looks up (Device.Styles).
        class ResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                Style Estilo(NamedSize tamanho) => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(tamanho, typeof(Label)) } } };
                return new ResourceDictionary
                {
                    [Device.Styles.TitleStyleKey] = Estilo(NamedSize.Title),
                    [Device.Styles.SubtitleStyleKey] = Estilo(NamedSize.Subtitle),
                    [Device.Styles.BodyStyleKey] = Estilo(NamedSize.Body),
                    [Device.Styles.CaptionStyleKey] = Estilo(NamedSize.Caption),
                    [Device.Styles.ListItemTextStyleKey] = Estilo(NamedSize.Default),
                    [Device.Styles.ListItemDetailTextStyleKey] = Estilo(NamedSize.Small),
                };
            }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The phone's main (UI) thread: posted actions and timers, run one at a time by the thread
    /// that pumps (RunOne, RunUntil, RunUntilIdle), with a SynchronizationContext that brings
    /// awaits back here. An exception thrown by an item leaves the pump, as it ends an Android app.
    /// </summary>
    public static class MainLoop
    {
        class Timer { public DateTime Due; public TimeSpan Interval; public Func<bool> Callback; }

        static readonly object _trava = new object();
        static readonly Queue<Action> _fila = new Queue<Action>();
        static readonly List<Timer> _timers = new List<Timer>();
        static readonly LoopContext _contexto = new LoopContext();
        static int _threadId = -1, _operacoes;

        /// <summary>Raised on the main thread after each item ran and the platform updated the screen.</summary>
        public static event Action Ran;
        internal static Action Refresh;

        /// <summary>While true (a dialog waits for the user), unfinished async void work does not keep the loop busy.</summary>
        public static Func<bool> WaitingForUser = () => false;

        public static bool IsMainThread => System.Environment.CurrentManagedThreadId == _threadId;

        public static void Post(Action action)
        {
            lock (_trava) { _fila.Enqueue(action); Monitor.PulseAll(_trava); }
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_trava) { _timers.Add(new Timer { Due = DateTime.UtcNow + interval, Interval = interval, Callback = callback }); Monitor.PulseAll(_trava); }
        }

        /// <summary>Drops what is queued (a new phone starts).</summary>
        public static void Reset()
        {
            lock (_trava) { _fila.Clear(); _timers.Clear(); _operacoes = 0; }
            Refresh = null;
            Ran = null;
        }

        /// <summary>Runs one posted action or due timer, waiting up to <paramref name="wait"/> for one; false if none came.</summary>
        public static bool RunOne(TimeSpan wait)
        {
            Action item;
            lock (_trava)
            {
                var limite = DateTime.UtcNow + wait;
                while (true)
                {
                    var agora = DateTime.UtcNow;
                    if (_fila.Count > 0) { item = _fila.Dequeue(); break; }
                    var timer = _timers.OrderBy(t => t.Due).FirstOrDefault();
                    if (timer != null && timer.Due <= agora)
                    {
                        _timers.Remove(timer);
                        item = () => { if (timer.Callback()) StartTimer(timer.Interval, timer.Callback); };
                        break;
                    }
                    if (agora >= limite) return false;
                    var ate = timer != null && timer.Due < limite ? timer.Due : limite;
                    Monitor.Wait(_trava, ate - agora);
                }
            }
            var anterior = SynchronizationContext.Current;
            _threadId = System.Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(_contexto);
            try
            {
                item();
                Refresh?.Invoke();
                Ran?.Invoke();
            }
            finally { SynchronizationContext.SetSynchronizationContext(anterior); }
            return true;
        }

        /// <summary>Pumps until <paramref name="done"/> holds (checked between items); false at the time limit.</summary>
        public static bool RunUntil(Func<bool> done, TimeSpan limit)
        {
            var fim = DateTime.UtcNow + limit;
            while (!done())
            {
                if (DateTime.UtcNow >= fim) return false;
                RunOne(TimeSpan.FromMilliseconds(20));
            }
            return true;
        }

        /// <summary>
        /// Pumps until nothing ran for <paramref name="quiet"/>, no timer is due within it and no
        /// async void work started here is unfinished (unless it waits for the user); false at the time limit.
        /// </summary>
        public static bool RunUntilIdle(TimeSpan quiet, TimeSpan limit)
        {
            var fim = DateTime.UtcNow + limit;
            var calmo = DateTime.UtcNow;
            while (DateTime.UtcNow < fim)
            {
                if (RunOne(TimeSpan.FromMilliseconds(20))) { calmo = DateTime.UtcNow; continue; }
                bool ocupado;
                lock (_trava) ocupado = _timers.Any(t => t.Due <= DateTime.UtcNow + quiet) || (_operacoes > 0 && !WaitingForUser());
                if (ocupado) calmo = DateTime.UtcNow;
                else if (DateTime.UtcNow - calmo >= quiet) return true;
            }
            return false;
        }

        class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using (var feito = new ManualResetEventSlim())
                {
                    MainLoop.Post(() => { try { d(state); } finally { feito.Set(); } });
                    feito.Wait();
                }
            }
            public override void OperationStarted() => Interlocked.Increment(ref _operacoes);
            public override void OperationCompleted() => Interlocked.Decrement(ref _operacoes);
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
