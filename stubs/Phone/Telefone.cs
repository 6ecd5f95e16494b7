// The stand-in phone, the host's part: it starts the app as Android does (the launcher activity's OnCreate,
// OnStart, OnResume), pumps its main thread, and lets a person or a test see the screen and act as the user
// and the world around the phone (dialog answers, camera, network, permissions, push messages).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Firebase.Messaging;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;

namespace Phone
{
    public class Telefone
    {
        static readonly TimeSpan Calmo = TimeSpan.FromMilliseconds(300), Limite = TimeSpan.FromSeconds(30);

        readonly Assembly _app = Assembly.Load("CoreDroid");
        string _ultimaTela;

        /// <summary>
        /// A phone whose storage is <paramref name="pasta"/> (the app's personal folder is its
        /// "files", shared storage its "sdcard"); a fresh temporary folder when null. A new phone is
        /// a new app process: the app's singletons and the device's state start over.
        /// </summary>
        public Telefone(string pasta = null)
        {
            Pasta = pasta ?? Path.Combine(Path.GetTempPath(), "telefone-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Pasta, "files"));
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Path.Combine(Pasta, "files"));
            Android.OS.Environment.ExternalStorageDirectory = new Java.IO.File(Path.Combine(Pasta, "sdcard"));

            MainLoop.Reset();
            foreach (var campo in new[] { _app, typeof(Core.App).Assembly }.SelectMany(a => a.GetTypes())
                         .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)).Where(f => f.Name == "_instance"))
                campo.SetValue(null, null);
            DeviceState.Reset();
            Xamarin.Android.Net.AndroidClientHandler.Offline = false;
            lock (NotificationManager.Active) NotificationManager.Active.Clear();
            lock (Context.StartedIntents) Context.StartedIntents.Clear();
            lock (Context.Receivers) Context.Receivers.Clear();
            ClipboardManager.Clip = null;
            lock (Android.Content.PM.PackageManager.Openable) Android.Content.PM.PackageManager.Openable.Clear();
            lock (DownloadManager.Downloads) DownloadManager.Downloads.Clear();
            Android.App.Application.Context = new Android.App.Application();
            Context.ActivityLauncher = Lancar;
            MainLoop.Ran += () =>
            {
                var tela = Tela;
                if (tela == _ultimaTela) return;
                _ultimaTela = tela;
                Mudou?.Invoke(tela);
            };
        }

        public string Pasta { get; }

        /// <summary>The app's activity on screen.</summary>
        public Activity Atividade { get; private set; }

        /// <summary>Raised (on the main thread) with the new screen text each time the screen changes.</summary>
        public event Action<string> Mudou;

        #region Start and main thread

        /// <summary>Taps the app's icon: the launcher activity starts; then runs until idle.</summary>
        public void Iniciar()
        {
            var launcher = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
            launcher.Component = new ComponentName(Context.AppPackageName, TipoCom<ActivityAttribute>(a => a.MainLauncher).FullName);
            Lancar(launcher);
            AguardarOcioso();
        }

        // Android's side of starting the app's activity: a running single-top activity gets the intent (OnNewIntent);
        // otherwise the activity is created, started and resumed with it.
        void Lancar(Intent intent)
        {
            var tipo = _app.GetType(intent.Component.ClassName);
            MainLoop.Post(() =>
            {
                if (Atividade != null && !Atividade.IsFinishing && Atividade.GetType() == tipo
                    && (tipo.GetCustomAttribute<ActivityAttribute>().LaunchMode == Android.Content.PM.LaunchMode.SingleTop || intent.Flags.HasFlag(ActivityFlags.SingleTop)))
                {
                    Atividade.PerformNewIntent(intent);
                    return;
                }
                Atividade = (Activity)Activator.CreateInstance(tipo);
                Atividade.Intent = intent;
                Atividade.PerformCreate(null);
                Atividade.PerformStart();
                Atividade.PerformResume();
            });
        }

        Type TipoCom<TAtributo>(Func<TAtributo, bool> condicao) where TAtributo : Attribute
            => _app.GetTypes().Single(t => t.GetCustomAttribute<TAtributo>() is TAtributo a && condicao(a));

        /// <summary>Runs the main thread until the app is idle; false if it still worked after the limit.</summary>
        public bool AguardarOcioso(TimeSpan? limite = null) => MainLoop.RunUntilIdle(Calmo, limite ?? Limite);

        /// <summary>Runs the main thread until <paramref name="condicao"/> holds; false at the limit.</summary>
        public bool AguardarAte(Func<bool> condicao, TimeSpan? limite = null) => MainLoop.RunUntil(condicao, limite ?? Limite);

        /// <summary>Runs <paramref name="acao"/> on the main thread (as a tap would), then until idle.</summary>
        public void NoPrincipal(Action acao)
        {
            MainLoop.Post(acao);
            AguardarOcioso();
        }

        /// <summary>Runs the main thread for ever (the phone stays on).</summary>
        public void Rodar()
        {
            while (true) MainLoop.RunOne(TimeSpan.FromSeconds(1));
        }

        #endregion

        #region Screen

        Platform Plataforma => Platform.Current;

        /// <summary>The page the user sees: the current page of the top modal, or of the main page's detail.</summary>
        public Page Pagina => Atual(Plataforma?.ModalStack.LastOrDefault() ?? Plataforma?.Page);

        public string Titulo => Pagina?.Title;

        public IReadOnlyList<Page> Modais => Plataforma?.ModalStack ?? new List<Page>();

        /// <summary>The dialog on top, if any.</summary>
        public Xamarin.Forms.Platform.Android.Dialog Dialogo => Plataforma?.Dialogs.LastOrDefault();

        /// <summary>The loading note shown, if any.</summary>
        public string Carregando => UserDialogs.Instance.Showing;

        static Page Atual(Page pagina)
        {
            if (pagina is FlyoutPage flyout) return Atual(flyout.Detail);
            if (pagina is IPageContainer<Page> container && container.CurrentPage != null) return Atual(container.CurrentPage);
            return pagina;
        }

        static string Descrever(Page pagina) => pagina == null ? "-" : $"{pagina.Title} [{pagina.GetType().Name}]";

        /// <summary>The screen as text: the page (and whether the menu is open), the modal pages, the dialogs, the loading note.</summary>
        public string Tela
        {
            get
            {
                var linhas = new List<string>();
                var principal = Plataforma?.Page;
                linhas.Add("page: " + Descrever(Atual(principal)) + (principal is FlyoutPage f && f.IsPresented ? " (menu open)" : ""));
                linhas.AddRange(Modais.Select(m => "modal: " + Descrever(Atual(m))));
                linhas.AddRange((Plataforma?.Dialogs ?? new List<Xamarin.Forms.Platform.Android.Dialog>()).Select(d => "dialog: " + d));
                if (Carregando != null) linhas.Add("loading: " + Carregando);
                return string.Join(System.Environment.NewLine, linhas);
            }
        }

        #endregion

        #region The user and the world

        /// <summary>Presses a button of the dialog on top, then runs until idle.</summary>
        public void Responder(string botao)
        {
            (Dialogo ?? throw new InvalidOperationException("No dialog on screen")).Press(botao);
            AguardarOcioso();
        }

        /// <summary>The camera reads a code: the scanner on screen gets it (from the camera's thread); false if none takes it.</summary>
        public bool Escanear(string texto, ZXing.BarcodeFormat formato = ZXing.BarcodeFormat.QR_CODE)
        {
            var scanner = Plataforma?.VisiblePages.SelectMany(Elementos).OfType<ZXingScannerView>().FirstOrDefault();
            var entregue = scanner != null && Task.Run(() => scanner.RaiseScanResult(new ZXing.Result(texto, null, null, formato))).Result;
            AguardarOcioso();
            return entregue;
        }

        static IEnumerable<Element> Elementos(Element elemento)
            => new[] { elemento }.Concat(((IElementController)elemento).LogicalChildren.SelectMany(Elementos));

        /// <summary>The network the phone has (NetworkAccess.Internet, NetworkAccess.None...).</summary>
        public NetworkAccess Rede
        {
            get => DeviceState.NetworkAccess;
            set { DeviceState.NetworkAccess = value; Xamarin.Android.Net.AndroidClientHandler.Offline = value != NetworkAccess.Internet; }
        }

        /// <summary>Sets a permission's status now and what the user answers when asked for it.</summary>
        public void Permissao<TPermissao>(PermissionStatus atual, PermissionStatus resposta = PermissionStatus.Granted) where TPermissao : Permissions.BasePermission
        {
            lock (DeviceState.Permission)
            {
                DeviceState.Permission[typeof(TPermissao)] = atual;
                DeviceState.Answer[typeof(TPermissao)] = resposta;
            }
        }

        /// <summary>A push message arrives: the app's messaging service receives it (on a worker thread), then runs until idle.</summary>
        public void EntregarPush(IDictionary<string, string> dados, string titulo = null, string corpo = null)
        {
            var servico = (FirebaseMessagingService)Activator.CreateInstance(TipoCom<IntentFilterAttribute>(f => f.Actions.Contains("com.google.firebase.MESSAGING_EVENT")));
            Task.Run(() => servico.OnMessageReceived(new RemoteMessage(dados, titulo, corpo))).Wait();
            AguardarOcioso();
        }

        /// <summary>The notifications in the shade, oldest first.</summary>
        public IReadOnlyList<Notification> Notificacoes { get { lock (NotificationManager.Active) return NotificationManager.Active.ToList(); } }

        /// <summary>Taps a notification (the latest when null): it opens what it carries, then runs until idle.</summary>
        public void TocarNotificacao(Notification notificacao = null)
        {
            notificacao = notificacao ?? Notificacoes.LastOrDefault() ?? throw new InvalidOperationException("No notification");
            if (notificacao.AutoCancel) NotificationManager.FromContext(Android.App.Application.Context).Cancel(notificacao.Id);
            notificacao.ContentIntent.Send();
            AguardarOcioso();
        }

        /// <summary>What was opened outside the app: links (browser, store) and intents for other apps (files).</summary>
        public IReadOnlyList<Uri> LinksAbertos { get { lock (DeviceState.Opened) return DeviceState.Opened.ToList(); } }
        public IReadOnlyList<Intent> IntentsIniciados { get { lock (Context.StartedIntents) return Context.StartedIntents.ToList(); } }

        /// <summary>The clipboard's text.</summary>
        public string Copiado => ClipboardManager.Clip?.Text;

        /// <summary>The downloads the download manager has.</summary>
        public IReadOnlyList<DownloadManager.Download> Downloads { get { lock (DownloadManager.Downloads) return DownloadManager.Downloads.Values.ToList(); } }

        #endregion
    }
}
