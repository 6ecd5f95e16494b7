/*
 * Fetches a web link for one screen from the API and keeps a WebView's busy, error and
 * refresh/back/forward button state in step with it. Init stores the screen key and starts
 * InitTask. InitTask checks connectivity, reads the saved configuration to get the guardian and
 * optional dependent codes, then calls the API and publishes the returned link. The view's
 * navigating and navigated commands toggle IsBusy and the buttons. On Android, a PDF link is
 * cancelled in the WebView, downloaded to a local folder and opened through the file service
 * instead. _onAppearing becomes true once a load attempt ends, so later appearances call Reload
 * and fetch the link again.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Extensions;
using Core.Exceptions;
using Core.Helpers;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Core.Repositories;
using Core.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class RecursoWebViewModel : BaseViewModel
    {
        /// <summary>
        /// Key in the Init parameter dictionary that holds the screen identifier sent to the API;
        /// without it, Init does nothing.
        /// </summary>
        public const string TELA = "tela";

        protected readonly IApiService _api;
        private readonly IConfiguracaoRepository _configuracao;
        private readonly IDiretorio _diretorio;
        private readonly IArquivo _arquivo;
        private readonly INavigationRepository _navigation;
        private readonly IPermissao _permissao;
        /// <summary>
        /// Holds the most recent InitTask; it is stored but never awaited in this class.
        /// </summary>
        private Task _initTask;
        private ConfiguracaoModel _configuracaoModel;
        /// <summary>
        /// Stays false until a load attempt reaches its end (success, error or no connection).
        /// OnAppearing reloads only when it is true, and Reload clears it first so a load already
        /// running does not trigger another.
        /// </summary>
        private bool _onAppearing;
        /// <summary>
        /// Comes from the API response. When it is non-null, the navigation bar is shown and
        /// Navigated treats any URL containing it as an intermediate login step.
        /// </summary>
        private string _dsUrlLoginAutomaticoApp;

        /// <summary>
        /// These values are passed to CarregarLinkRecurso, which is virtual, so subclasses can use
        /// them in their own call.
        /// </summary>
        protected string dsTela;
        protected int cdResponsavel;
        protected int? cdDependente;

        public Command NavigatingCommand { get; private set; }
        public Command NavigatedCommand { get; private set; }
        public Command TentarNovamenteCommand { get; private set; }
        public Command AtualizarNavegacaoCommand { get; private set; }
        public Command VoltarNavegacaoCommand { get; private set; }
        public Command AvancarNavegacaoCommand { get; private set; }

        public string Link { get => _link; set { _link = value; OnPropertyChanged(); } }
        public bool SnErro { get => _snErro; set { if (_snErro == value) return; _snErro = value; OnPropertyChanged();  } }
        public string DsMensagemErro { get => _dsMensagemErro; set { if (_dsMensagemErro == value) return; _dsMensagemErro = value; OnPropertyChanged(); } }
        public bool SnVisualizarAtualizarNavegacao { get => _snVisualizarAtualizarNavegacao; set { if (_snVisualizarAtualizarNavegacao == value) return; _snVisualizarAtualizarNavegacao = value; OnPropertyChanged(); } }
        public bool SnVisualizarVoltarNavegacao { get => _snVisualizarVoltarNavegacao; set { if (_snVisualizarVoltarNavegacao == value) return; _snVisualizarVoltarNavegacao = value; OnPropertyChanged(); } }
        public bool SnVisualizarAvancarNavegacao { get => _snVisualizarAvancarNavegacao; set { if (_snVisualizarAvancarNavegacao == value) return; _snVisualizarAvancarNavegacao = value; OnPropertyChanged(); } }
        public bool SnVisualizarBarraNavegacao { get => _snVisualizarBarraNavegacao; set { if (_snVisualizarBarraNavegacao == value) return; _snVisualizarBarraNavegacao = value; OnPropertyChanged(); } }

        /// <summary>
        /// These delegates are assigned from outside. The navigation commands and
        /// AjustarVisibilidadeBotoesNavegacao invoke them with no null check, so they must be set
        /// before any of those run.
        /// </summary>
        public Action AtualizarNavegacao { get => atualizarNavegacao; set { if (Equals(atualizarNavegacao, value)) return; atualizarNavegacao = value; OnPropertyChanged(); } }
        public Action VoltarNavegacao { get => voltarNavegacao; set { if (Equals(voltarNavegacao, value)) return; voltarNavegacao = value; OnPropertyChanged(); } }
        public Action AvancarNavegacao { get => avancarNavegacao; set { if (Equals(avancarNavegacao, value)) return; avancarNavegacao = value; OnPropertyChanged(); } }
        public Func<bool> PodeVoltarNavegacao { get => podeVoltarNavegacao; set { if (Equals(PodeVoltarNavegacao, value)) return; podeVoltarNavegacao = value; OnPropertyChanged(); } }
        public Func<bool> PodeAvancarNavegacao { get => podeAvancarNavegacao; set { if (Equals(PodeAvancarNavegacao, value)) return; podeAvancarNavegacao = value; OnPropertyChanged(); } }

        public RecursoWebViewModel(
            IApiService api,
            IConfiguracaoRepository configuracao,
            IDiretorio diretorio,
            IArquivo arquivo,
            INavigationRepository navigation,
            IPermissao permissao
        )
        {
            _api = api;
            _configuracao = configuracao;
            _diretorio = diretorio;
            _arquivo = arquivo;
            _navigation = navigation;
            _permissao = permissao;

            NavigatingCommand = new Command<WebNavigatingEventArgs>(Navigating);
            NavigatedCommand = new Command<WebNavigatedEventArgs>(Navigated);
            TentarNovamenteCommand = new Command(TentarNovamente);
            // Each navigation command first sets busy and hides the buttons, then invokes the
            // supplied action; the buttons come back when Navigated fires.
            AtualizarNavegacaoCommand = new Command(() => { Navigating(); AtualizarNavegacao(); });
            VoltarNavegacaoCommand = new Command(() => { Navigating(); VoltarNavegacao(); });
            AvancarNavegacaoCommand = new Command(() => { Navigating(); AvancarNavegacao(); });
        }

        private string _link;
        private bool _snErro;
        private string _dsMensagemErro;
        private bool _snVisualizarAtualizarNavegacao;
        private bool _snVisualizarVoltarNavegacao;
        private bool _snVisualizarAvancarNavegacao;
        private bool _snVisualizarBarraNavegacao;

        private Action atualizarNavegacao;
        private Action voltarNavegacao;
        private Action avancarNavegacao;
        private Func<bool> podeVoltarNavegacao;
        private Func<bool> podeAvancarNavegacao;

        public override void Init(Dictionary<string, string> parametros)
        {
            if (!parametros.ContainsKey(TELA))
            {
                return;
            }

            dsTela = parametros[TELA];
            _initTask = InitTask();
        }

        /// <summary>
        /// Clears _onAppearing, hides the navigation buttons and restarts InitTask.
        /// </summary>
        public override void Reload()
        {
            _onAppearing = false;
            EsconderBotoesNavegacao();
            _initTask = InitTask();
        }

        /// <summary>
        /// The first appearance after Init is skipped because _onAppearing is still false; every
        /// appearance after a finished load attempt reloads.
        /// </summary>
        public override void OnAppearing()
        {
            if (!_onAppearing)
            {
                return;
            }

            Reload();
        }

        public override void OnDisappearing()
        {
            // Link is assigned again by the next load that OnAppearing starts.
            Link = null;
        }

        public virtual async Task InitTask()
        {
            if (dsTela == default(string))
            {
                return;
            }

            // Also skipped while a page navigation holds IsBusy, not only while another load is
            // running.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // With no connection, the error is shown after a one-second delay, and _onAppearing is
            // set so the next appearance retries.
            if (!ConnectivityPlugin.Instance.VerificarConexao())
            {
                await Task.Delay(1000);
                DsMensagemErro = Constants.ExceptionConstant.SemConexaoComInternet;
                SnErro = true;
                IsBusy = false;
                _onAppearing = true;
                return;
            }

            try
            {
                SnErro = false;
                await Task.Delay(1000);
                _configuracaoModel = _configuracao.Carregar();
                // When the selected person is not the guardian, that person is sent as the
                // dependent; for the guardian no dependent is sent.
                cdResponsavel = _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdResponsavel;

                // For example, CdResponsavel 10 with CdPessoa 12 gives cdDependente 12, while
                // CdPessoa 10 leaves it null.
                int cdPessoa = _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdPessoa;
                cdDependente = null;
                if (cdResponsavel != cdPessoa)
                {
                    cdDependente = cdPessoa;
                }

                RecebeLinkRecursoDTOApi recebeLinkRecursoDTOApi = await CarregarLinkRecurso();

                // IsBusy stays true here; the WebView's Navigated callback, or an error, clears
                // it.
                Link = recebeLinkRecursoDTOApi.DsLink;
                _dsUrlLoginAutomaticoApp = recebeLinkRecursoDTOApi.DsUrlLoginAutomaticoApp;
                // The navigation bar is shown only when the response includes an auto-login URL.
                SnVisualizarBarraNavegacao = false;

                if (_dsUrlLoginAutomaticoApp != null)
                {
                    SnVisualizarBarraNavegacao = true;
                }
            }
            catch (Exception e)
            {
                // A null text from CarregarMensagemExcecao becomes the generic message in
                // MostrarMensagemErro, which also clears IsBusy.
                AnalyticsPlugin.Instance.TrackError(e);
                MostrarMensagemErro(await CarregarMensagemExcecao(e));
            }
            finally
            {
                // Runs after an exception too, so leaving the page and coming back retries. The
                // early returns before the try never reach this line.
                _onAppearing = true;
            }
        }

        /// <summary>
        /// Overridable API call. The base version sends the screen key, the guardian code, the
        /// dependent code (or null), and null as the last argument.
        /// </summary>
        protected virtual async Task<RecebeLinkRecursoDTOApi> CarregarLinkRecurso()
        {
            return await _api.CarregarLinkRecurso(dsTela, cdResponsavel, cdDependente, null);
        }

        /// <summary>
        /// Turns an exception into user text: the message from the API error body, a fixed
        /// connection text for WebException, or null for anything else.
        /// </summary>
        private async Task<string> CarregarMensagemExcecao(Exception e)
        {
            if (e is Refit.ApiException)
            {
                // Refit error bodies are read as RecebeRespostaErroDTOApi. An empty body, or one
                // that fails to parse, gives null and so the generic text.
                RecebeRespostaErroDTOApi mensagemErroApi = await ((Refit.ApiException)e).CarregarErroAsync();
                return mensagemErroApi?.Mensagem;
            }

            if (e is WebException)
            {
                return "Sua conexão falhou ou o carregamento demorou muito? Aguarde alguns instantes e tente novamente.";
            }

            return null;
        }

        /// <summary>
        /// Blank pages are cancelled. Android PDF links are cancelled and downloaded instead. Any
        /// other URL sets busy and hides the buttons until Navigated runs.
        /// </summary>
        private async void Navigating(WebNavigatingEventArgs args)
        {
            if (IsLinkInvalido(args.Url))
            {
                args.Cancel = true;
                return;
            }

            if (IsAndroid() && IsLinkPdf(args.Url))
            {
                args.Cancel = true;

                // Without storage permission, a modal asking for it is pushed and the buttons are
                // restored; no download is attempted.
                bool snPermissaoConcedida = await _permissao.Verificar<Xamarin.Essentials.Permissions.BasePermission>(PermissaoPlugin.STORAGE);
                if (!snPermissaoConcedida)
                {
                    await _navigation.PushModalAsync<SolicitarStorageViewModel>(string.Empty);
                    IsBusy = false;
                    AjustarVisibilidadeBotoesNavegacao();
                    return;
                }

                // The download runs off the UI thread, so every bound-property change and the file
                // opening are sent back through BeginInvokeOnMainThread.
                await Task.Run(() =>
                {
                    try
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsBusy = true;
                        });

                        bool snSemConexao = !ConnectivityPlugin.Instance.VerificarConexao();
                        if (snSemConexao)
                        {
                            throw new MobileException(Constants.ExceptionConstant.SemConexaoComInternet);
                        }

                        Uri uri = new Uri(args.Url);
                        string diretorioArquivo = _diretorio.CarregarDiretorioDownload(AppConfig.DiretorioMidiaLinksDinamicos);
                        // The file name is TextoToMd5 of the full URL plus .pdf, and any existing
                        // file at that path is deleted before the new download.
                        string nomeArquivo = CriptografiaHelper.Instance.TextoToMd5(args.Url) + ".pdf";
                        string caminhoArquivo = Path.Combine(diretorioArquivo, nomeArquivo);

                        if (!Directory.Exists(diretorioArquivo))
                        {
                            Directory.CreateDirectory(diretorioArquivo);
                        }

                        if (File.Exists(caminhoArquivo))
                        {
                            File.Delete(caminhoArquivo);
                        }

                        using (var webClient = new WebClient())
                        {
                            webClient.DownloadFile(uri, caminhoArquivo);
                        }

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await _arquivo.Abrir(diretorioArquivo, nomeArquivo);
                        });
                    }
                    catch (Exception e)
                    {
                        AnalyticsPlugin.Instance.TrackError(e);
                        string mensagemErro = "Não foi possível visualizar o arquivo solicitado. Aguarde alguns instantes e tente novamente.";

                        // A MobileException, such as the no-connection error thrown above, shows
                        // its own message; a WebException gets a connection text; anything else
                        // keeps the generic text.
                        if (e is MobileException)
                        {
                            mensagemErro = e.Message;
                        }

                        if (e is WebException)
                        {
                            mensagemErro = "Sua conexão falhou ou o login demorou muito? Aguarde alguns instantes e tente novamente.";
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MostrarMensagemErro(mensagemErro);
                        });
                    }
                    finally
                    {
                        // Whatever the outcome, busy is cleared and the buttons are recomputed on
                        // the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsBusy = false;
                            AjustarVisibilidadeBotoesNavegacao();
                        });
                    }
                });

                return;
            }

            Navigating();
        }

        private bool IsLinkInvalido(string url)
        {
            // Matches about:blank only, ignoring case and surrounding spaces.
            if (url.Trim().ToLower().Equals("about:blank"))
            {
                return true;
            }

            return false;
        }

        private bool IsLinkPdf(string url)
        {
            // Only a URL that ends in .pdf counts; for example, file.pdf?x=1 does not, and that
            // URL loads in the WebView normally.
            if (url.Trim().ToLower().EndsWith(".pdf", StringComparison.CurrentCulture))
            {
                return true;
            }

            return false;
        }

        private bool IsAndroid()
        {
            return (Device.RuntimePlatform == Device.Android);
        }

        private void Navigating()
        {
            IsBusy = true;
            EsconderBotoesNavegacao();
        }

        private void EsconderBotoesNavegacao()
        {
            SnVisualizarAtualizarNavegacao = false;
            SnVisualizarVoltarNavegacao = false;
            SnVisualizarAvancarNavegacao = false;
        }

        private void Navigated(WebNavigatedEventArgs args)
        {
            // Android PDF links were already cancelled in Navigating, so their Navigated event is
            // ignored.
            if (IsAndroid() && IsLinkPdf(args.Url))
            {
                return;
            }

            if (args.Result == WebNavigationResult.Success)
            {
                // Loading the auto-login URL is an intermediate step. Reassigning Link raises
                // PropertyChanged, since the setter has no equality check, so the resource link
                // loads again while IsBusy stays set.
                if (_dsUrlLoginAutomaticoApp != null && args.Url.Contains(_dsUrlLoginAutomaticoApp))
                {
                    Link = Link;
                    return;
                }

                SnErro = false;
                IsBusy = false;
                AjustarVisibilidadeBotoesNavegacao();
                return;
            }

            // A failed navigation shows the generic message but still restores the buttons.
            MostrarMensagemErro();
            AjustarVisibilidadeBotoesNavegacao();
        }

        private void TentarNovamente()
        {
            // Link is cleared first, and a new value is assigned when the reload succeeds.
            Link = null;
            Reload();
        }

        private void AjustarVisibilidadeBotoesNavegacao()
        {
            // Refresh is always shown once a page settles; back and forward follow the supplied
            // delegates.
            SnVisualizarAtualizarNavegacao = true;
            SnVisualizarVoltarNavegacao = PodeVoltarNavegacao();
            SnVisualizarAvancarNavegacao = PodeAvancarNavegacao();
        }

        /// <summary>
        /// A null message falls back to the generic text. IsBusy is cleared along with showing the
        /// error.
        /// </summary>
        private void MostrarMensagemErro(string mensagem = null)
        {
            if (mensagem == null)
            {
                mensagem = "Não foi possível visualizar as informações solicitadas.";
            }

            DsMensagemErro = mensagem;
            SnErro = true;
            IsBusy = false;
        }
    }
}
