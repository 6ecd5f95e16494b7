/*
 * Drives the timeline screen: it loads paged timeline entries from the local timeline repository
 * into Itens, syncs data with the API, and sends a tapped entry to the detail screen that fits its
 * notification rule. OnAppearing gates the flow, sending the user to login when there is no saved
 * configuration, or to the push-notification request when no token request exists outside visitor
 * mode, and it starts a sync on the first appearance that passes both checks. Init,
 * SincronizarDados and CarregarMais share the page counter _paginaAtualLinhaTempo, which each load
 * reads and then increments, so a full reload sets it back to 1 first. Init and SincronizarDados
 * are guarded by IsBusy, while CarregarMais has its own SnCarregandoMais guard and gives up while
 * IsBusy is set. Visitor mode, set in Init when no profile is selected, switches every load to a
 * single client code instead of the profile's person.
 */
using Core.Constants;
using Core.DTOs.Api;
using Core.Enums;
using Core.Helpers;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class TimelineViewModel : BaseViewModel
    {
        #region Variaveis globais

        /// <summary>
        /// Services received through the constructor; they are readonly and only read afterwards.
        /// </summary>
        private readonly INavigationRepository _navigation;
        private readonly ILinhaTempoRepository _linhaTempo;
        private readonly ITimelineTipoRepository _timelineTipo;
        private readonly IConfiguracaoRepository _configuracao;
        private readonly IPessoaRepository _pessoa;
        private readonly IPessoaTokenRepository _pessoaToken;
        private readonly IControleConteudoRepository _controleConteudo;
        private readonly IClienteRepository _cliente;
        private readonly IParametroAppRepository _parametroApp;
        private readonly IMenuRepository _menu;
        private readonly IApiService _api;
        private readonly IArquivo _arquivo;
        private readonly ILojaApp _lojaApp;

        /// <summary>
        /// Saved configuration, where null means nobody is logged in. OnAppearing loads it only
        /// while it is null, and Init reloads it on every call.
        /// </summary>
        private ConfiguracaoModel _configuracaoModel;

        /// <summary>
        /// Client code used in visitor mode. While it is null, visitor sync and visitor loads are
        /// skipped and Itens keeps its current contents.
        /// </summary>
        private int? _cdCliente = null;
        /// <summary>
        /// Menu codes passed to every timeline query. Init fills them from the selected profile,
        /// which may be null in visitor mode.
        /// </summary>
        private IList<int> _codigosMenus;

        /// <summary>
        /// Makes OnAppearing start the sync only once, on the first appearance that gets past the
        /// login and token checks.
        /// </summary>
        private bool _primeiroCarregamento = true;
        /// <summary>
        /// Cleared when OnAppearing leaves for login or for the push request, so later appearances
        /// do nothing until Reload or SincronizarDados sets it back to true.
        /// </summary>
        private bool _fluxoPrincipal = true;

        private string _feedbackAtualizacao;
        private string _logoInstituicao;
        private ObservableCollection<LinhaTempoModel> _itens;
        private bool _snCarregandoMais;
        private bool _snMostrarBotaoCarregarMais;
        private bool _snFimTimeline;
        private bool _snAcessoVisitante;
        private bool _snTextoVersaoApp;
        private string _dsTextoVersaoApp;
        private ICommand _selecionaItemCommand;
        private ICommand _configurarVisualizacaoCommand;
        private ICommand _sincronizarDadosCommand;
        private ICommand _carregarMaisCommand;
        private ICommand _abrirLojaCommand;

        /// <summary>
        /// Next page to request, counted from 1. Each load passes the current value and then
        /// increments it. For example, after Init loads page 1 the counter is 2, so the first
        /// CarregarMais asks for page 2 with 10 items.
        /// </summary>
        private int _paginaAtualLinhaTempo = 1;
        /// <summary>
        /// Page size. Comparing a result's count with it tells a full page apart from the last
        /// page.
        /// </summary>
        private int _nrQuantidadeItensLinhaTempo = 10;

        /// <summary>
        /// The bindable properties below share one pattern: the setter returns early when the value
        /// is equal, so Notify fires only on a real change.
        /// </summary>
        public string FeedbackAtualizacao
        {
            get
            {
                return _feedbackAtualizacao;
            }
            set
            {
                if (string.Equals(_feedbackAtualizacao, value, StringComparison.Ordinal)) return;
                _feedbackAtualizacao = value;
                Notify("FeedbackAtualizacao");
            }
        }

        public string LogoInstituicao
        {
            get
            {
                return _logoInstituicao;
            }
            set
            {
                if (string.Equals(_logoInstituicao, value, StringComparison.Ordinal)) return;
                _logoInstituicao = value;
                Notify("LogoInstituicao");
            }
        }

        public ObservableCollection<LinhaTempoModel> Itens
        {
            get
            {
                return _itens;
            }
            private set
            {
                // Compares instances, so only replacing the collection raises Notify("Itens").
                // Adding or clearing items relies on the ObservableCollection's own change events.
                if (object.Equals(Itens, value)) return;
                _itens = value;
                Notify("Itens");
            }
        }

        public bool SnCarregandoMais
        {
            get
            {
                return _snCarregandoMais;
            }
            set
            {
                if (_snCarregandoMais == value) return;
                _snCarregandoMais = value;
                Notify("SnCarregandoMais");
            }
        }

        public bool SnMostrarBotaoCarregarMais
        {
            get
            {
                return _snMostrarBotaoCarregarMais;
            }
            set
            {
                if (_snMostrarBotaoCarregarMais == value) return;
                _snMostrarBotaoCarregarMais = value;
                Notify("SnMostrarBotaoCarregarMais");
            }
        }

        public bool SnFimTimeline
        {
            get
            {
                return _snFimTimeline;
            }
            set
            {
                if (_snFimTimeline == value) return;
                _snFimTimeline = value;
                Notify("SnFimTimeline");
            }
        }

        public bool SnAcessoVisitante
        {
            get
            {
                return _snAcessoVisitante;
            }
            set
            {
                if (_snAcessoVisitante == value) return;
                _snAcessoVisitante = value;
                Notify("SnAcessoVisitante");
            }
        }

        public bool SnTextoVersaoApp
        {
            get
            {
                return _snTextoVersaoApp;
            }
            set
            {
                if (_snTextoVersaoApp == value) return;
                _snTextoVersaoApp = value;
                Notify("SnTextoVersaoApp");
            }
        }

        public string DsTextoVersaoApp
        {
            get
            {
                return _dsTextoVersaoApp;
            }
            set
            {
                if (string.Equals(_dsTextoVersaoApp, value, StringComparison.Ordinal)) return;
                _dsTextoVersaoApp = value;
                Notify("DsTextoVersaoApp");
            }
        }

        /// <summary>
        /// All command setters are private and are assigned once, in the constructor.
        /// </summary>
        public ICommand SelecionaItemCommand
        {
            get
            {
                return _selecionaItemCommand;
            }
            private set
            {
                if (object.Equals(_selecionaItemCommand, value)) return;
                _selecionaItemCommand = value;
                Notify("SelecionaItemCommand");
            }
        }

        public ICommand ConfigurarVisualizacaoCommand
        {
            get
            {
                return _configurarVisualizacaoCommand;
            }
            private set
            {
                if (object.Equals(_configurarVisualizacaoCommand, value)) return;
                _configurarVisualizacaoCommand = value;
                Notify("ConfigurarVisualizacaoCommand");
            }
        }

        public ICommand SincronizarDadosCommand
        {
            get
            {
                return _sincronizarDadosCommand;
            }
            private set
            {
                if (object.Equals(_sincronizarDadosCommand, value)) return;
                _sincronizarDadosCommand = value;
                Notify("SincronizarDadosCommand");
            }
        }

        public ICommand CarregarMaisCommand
        {
            get
            {
                return _carregarMaisCommand;
            }
            private set
            {
                if (object.Equals(_carregarMaisCommand, value)) return;
                _carregarMaisCommand = value;
                Notify("CarregarMaisCommand");
            }
        }

        public ICommand AbrirLojaCommand
        {
            get
            {
                return _abrirLojaCommand;
            }
            private set
            {
                if (object.Equals(_abrirLojaCommand, value)) return;
                _abrirLojaCommand = value;
                Notify("AbrirLojaCommand");
            }
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Stores the services and starts with an empty Itens so bindings never see null. Each
        /// async action is wrapped in a Command through an async lambda, so Execute returns as soon
        /// as the awaited work yields, not when it finishes.
        /// </summary>
        public TimelineViewModel(INavigationRepository navigation, ILinhaTempoRepository linhaTempo, ITimelineTipoRepository timelineTipo, IConfiguracaoRepository configuracao,
            IPessoaRepository pessoa, IPessoaTokenRepository pessoaToken, IControleConteudoRepository controleConteudo, IClienteRepository cliente, IParametroAppRepository parametroApp, IMenuRepository menu, IApiService api, IArquivo arquivo, ILojaApp lojaApp)
        {
            _navigation = navigation;
            _linhaTempo = linhaTempo;
            _timelineTipo = timelineTipo;
            _configuracao = configuracao;
            _pessoa = pessoa;
            _pessoaToken = pessoaToken;
            _controleConteudo = controleConteudo;
            _cliente = cliente;
            _parametroApp = parametroApp;
            _menu = menu;
            _api = api;
            _arquivo = arquivo;
            _lojaApp = lojaApp;

            Itens = new ObservableCollection<LinhaTempoModel>();

            SelecionaItemCommand = new Command<LinhaTempoModel>(async (item) => await SelecionaItem(item));
            ConfigurarVisualizacaoCommand = new Command(async () => await ConfigurarVisualizacao());
            SincronizarDadosCommand = new Command(async () => await SincronizarDados());
            CarregarMaisCommand = new Command(async () => await CarregarMais());
            AbrirLojaCommand = new Command(async () => await AbrirLoja());
        }
        #endregion

        #region Métodos

        /// <summary>
        /// The checks run in a fixed order: configuration, then token request, then first sync.
        /// Each redirect returns at once, so at most one navigation starts per appearance.
        /// </summary>
        public override void OnAppearing()
        {
            // After a redirect, returning to this page skips every check until the flag is
            // restored.
            if (!_fluxoPrincipal) return;

            if (_configuracaoModel == null)
            {
                // Loaded once here and kept. Init reloads it on every call.
                _configuracaoModel = _configuracao.Carregar();
            }

            //verificar se é login
            if (_configuracaoModel == null)
            {
                _fluxoPrincipal = false;

                var tmpParametros = new Dictionary<string, string>();
                tmpParametros.Add("LOGADO", "false");

                // The navigation task is discarded because OnAppearing is synchronous. The page
                // does not wait for the login screen to open.
                _ = _navigation.GotoLoginAsync(tmpParametros);
                return;
            }

            //verificar se tem o token
            if (!_pessoaToken.VerificarSolicitacao() && !SnAcessoVisitante)
            {
                _fluxoPrincipal = false;

                // Opens the push-notification request modally, with an empty title.
                _ = _navigation.PushModalAsync<SolicitarPushNotificationViewModel>(string.Empty);
                return;
            }

            //verificar se tem atualizações
            if (_primeiroCarregamento)
            {
                // Execute starts SincronizarDados without waiting for it, so the flag is cleared
                // while the sync may still be running. SincronizarDados ignores the call if IsBusy
                // is already set.
                SincronizarDadosCommand.Execute(null);
                _primeiroCarregamento = false;
            }
        }

        /// <summary>
        /// Restores the main flow, hides the end marker and the load-more button, empties the list,
        /// and then loads page 1 again through Init.
        /// </summary>
        public override void Reload()
        {
            _fluxoPrincipal = true;
            SnFimTimeline = false;
            SnMostrarBotaoCarregarMais = false;

            Itens.Clear();

            Init();
        }

        public override void Init()
        {
            // If a sync is running, Init returns at once. After Reload the list then stays empty
            // until the sync's finally block refills it.
            if (IsBusy) return;

            IList<LinhaTempoModel> linhaTempoModel = null;

            try
            {
                IsBusy = true;

                // Every Init starts again from the first page.
                _paginaAtualLinhaTempo = 1;

                //Carregar configuração
                _configuracaoModel = _configuracao.Carregar();
                // A missing configuration ends Init early. The finally block still clears IsBusy,
                // but the version check is skipped.
                if (_configuracaoModel == null) return;

                //Verifica se o aplicativo está em modo visitante
                SnAcessoVisitante = _configuracaoModel.ObjPerfilSelecionado == null;

                //Carregar os menus do aplicativo
                _codigosMenus = _menu.CarregarCodigosMenusApp(_configuracaoModel.ObjPerfilSelecionado);

                if (_configuracaoModel.ObjPerfilSelecionado == null)
                {
                    // In visitor mode the client comes from CodigoClienteHelper. If it returns
                    // null, no timeline is loaded and Itens is left as it was.
                    _cdCliente = CodigoClienteHelper.Instance.CarregarCodigoClienteUnico();

                    if (_cdCliente != null)
                    {
                        var clienteModel = _cliente.CarregarPorId((int)_cdCliente);

                        // An unknown client ends Init before the logo, the timeline and the
                        // version check. The finally block still clears IsBusy.
                        if (clienteModel == null) return;

                        //Carregar a logo da instituição
                        LogoInstituicao = $"{AppConfig.ApiRoboFotoClienteUrl}/{clienteModel.CdCliente}";

                        // The postfix increment passes page 1 and leaves the counter at 2 for
                        // CarregarMais.
                        linhaTempoModel = _linhaTempo.CarregarDados(_codigosMenus, (int)_cdCliente, _nrQuantidadeItensLinhaTempo, _paginaAtualLinhaTempo++);
                    }
                }
                else
                {
                    //Carregar a logo da instituição
                    LogoInstituicao = $"{AppConfig.ApiRoboFotoClienteUrl}/{_configuracaoModel.ObjPerfilSelecionado.ObjPessoa?.ObjCliente?.CdCliente}";

                    // With a profile, the query is filtered by the profile person's client,
                    // responsible and person codes, and uses the same postfix paging as the
                    // visitor branch.
                    linhaTempoModel = _linhaTempo.CarregarDados(_codigosMenus, _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.ObjCliente.CdCliente, _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdResponsavel, _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdPessoa, _nrQuantidadeItensLinhaTempo, _paginaAtualLinhaTempo++);
                }

                if (linhaTempoModel != null)
                {
                    // Init replaces the whole collection, which raises Notify. SincronizarDados
                    // instead clears and refills the existing instance.
                    Itens = new ObservableCollection<LinhaTempoModel>(linhaTempoModel);

                    // Only an exactly full page shows the load-more button, for example 10 items
                    // with a page size of 10. A shorter page leaves the flag as it was, and Reload
                    // has already cleared it.
                    if (linhaTempoModel.Count == _nrQuantidadeItensLinhaTempo)
                    {
                        SnMostrarBotaoCarregarMais = true;
                    }
                }

                // The app-version banner is refreshed after each successful load.
                VerificarVersaoApp();
            }
            catch (Exception ex)
            {
                // Errors are reported to analytics and not rethrown. The screen keeps whatever
                // Itens held before.
                AnalyticsPlugin.Instance.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Marks the entry as read, maps its notification rule code to a screen, and pushes that
        /// screen with the entry's keys as string parameters. The keys each screen expects are
        /// fixed per case below.
        /// </summary>
        private async Task SelecionaItem(LinhaTempoModel linhaTempoModel)
        {
            MarcarLidoItemLinhaTempo(linhaTempoModel);

            RegraNotificacaoEnum regra;
            // The code is parsed through its string form and the TryParse result is ignored. If
            // the parse fails, regra keeps the enum's default value, and a value that matches no
            // case leaves the user on the timeline.
            Enum.TryParse(linhaTempoModel.CdRegraNotificacao.ToString(), out regra);

            var tmpParametros = new Dictionary<string, string>();
            switch (regra)
            {
                case RegraNotificacaoEnum.MensalidadePaga:
                case RegraNotificacaoEnum.MensalidadeVencida:
                case RegraNotificacaoEnum.MensalidadeDisponivel:
                    // These cases require CdChaveInformacao to have a value, because .Value throws
                    // on null.
                    tmpParametros.Add("cd_mensalidade", linhaTempoModel.CdChaveInformacao.Value.ToString());
                    await _navigation.PushAsync<MensalidadeDetalheViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.AulaPresenca:
                case RegraNotificacaoEnum.AulaFalta:
                    tmpParametros.Add("cd_aula_aluno", linhaTempoModel.CdChaveInformacao.Value.ToString());
                    await _navigation.PushAsync<AulaDetalheViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.BoletimNota:
                    tmpParametros.Add("cd_fi_prova", linhaTempoModel.CdChaveInformacao.Value.ToString());
                    await _navigation.PushAsync<BoletimDetalheViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.MaterialApoio:
                    tmpParametros.Add("cd_material_apoio", linhaTempoModel.CdChaveInformacao.Value.ToString());
                    tmpParametros.Add("cd_disciplina", linhaTempoModel.CdDisciplina.Value.ToString());
                    tmpParametros.Add("cd_pessoa", linhaTempoModel.CdPessoa.Value.ToString());
                    await _navigation.PushAsync<MaterialApoioDetalheViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.BoletimResultadoFinal:
                    // Here the nullable codes are converted without .Value, so a missing code is
                    // passed as an empty string instead of throwing.
                    tmpParametros.Add("cd_turma_etapa", linhaTempoModel.CdTurmaEtapa.ToString());
                    tmpParametros.Add("cd_disciplina", linhaTempoModel.CdDisciplina.ToString());
                    tmpParametros.Add("cd_pessoa", linhaTempoModel.CdPessoa.ToString());
                    await _navigation.PushAsync<BoletimListaViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.BoletimMedia:
                    // Same parameters and target screen as the final-result case above.
                    tmpParametros.Add("cd_turma_etapa", linhaTempoModel.CdTurmaEtapa.ToString());
                    tmpParametros.Add("cd_disciplina", linhaTempoModel.CdDisciplina.ToString());
                    tmpParametros.Add("cd_pessoa", linhaTempoModel.CdPessoa.ToString());
                    await _navigation.PushAsync<BoletimListaViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.Noticia:
                    tmpParametros.Add("cd_noticia", linhaTempoModel.CdChaveInformacao.Value.ToString());
                    // The person code is optional for news and is added only when present.
                    if (linhaTempoModel.CdPessoa != null)
                    {
                        tmpParametros.Add("cd_pessoa", linhaTempoModel.CdPessoa.Value.ToString());
                    }
                    await _navigation.PushAsync<NoticiaDetalheViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.Recado:
                    tmpParametros.Add("cd_recado", linhaTempoModel.CdChaveInformacao.Value.ToString());
                    await _navigation.PushAsync<RecadoDetalheViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.NovoAnosemestre:
                    // Opens as a modal and takes only the title, no parameters.
                    await _navigation.PushModalAsync<MatriculaViewModel>(linhaTempoModel.DsTituloTelaDetalhe);
                    break;

                case RegraNotificacaoEnum.BoasVindas:
                    await _navigation.PushAsync<BoasVindasViewModel>(linhaTempoModel.DsTituloTelaDetalhe);
                    break;

                case RegraNotificacaoEnum.AvaliacaoInstitucional:
                    // The class, stage, subject and person keys are added only when present. The
                    // evaluation key cd_avaliacao is always required.
                    if(linhaTempoModel.CdTurma != null)
                    {
                        tmpParametros.Add("cd_turma", linhaTempoModel.CdTurma.Value.ToString());
                    }
                    if(linhaTempoModel.CdTurmaEtapa != null)
                    {
                        tmpParametros.Add("cd_turma_etapa", linhaTempoModel.CdTurmaEtapa.Value.ToString());
                    }
                    if(linhaTempoModel.CdDisciplina != null)
                    {
                        tmpParametros.Add("cd_disciplina", linhaTempoModel.CdDisciplina.Value.ToString());
                    }
                    if(linhaTempoModel.CdPessoa != null)
                    {
                        tmpParametros.Add("cd_pessoa", linhaTempoModel.CdPessoa.Value.ToString());
                    }
                    tmpParametros.Add("cd_avaliacao", linhaTempoModel.CdChaveInformacao.Value.ToString());
                    await _navigation.PushAsync<AvaliacaoInstitucionalDetalheViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.Rotina:
                    tmpParametros.Add("cd_rotina", linhaTempoModel.CdChaveInformacao.Value.ToString());
                    await _navigation.PushAsync<RotinaDetalheViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.Tarefa:
                    // Every key is optional for a task, so the detail screen may receive an empty
                    // dictionary.
                    if (linhaTempoModel.CdChaveInformacao != null)
                    {
                        tmpParametros.Add("cd_tarefa", linhaTempoModel.CdChaveInformacao.Value.ToString());
                    }
                    if (linhaTempoModel.CdPessoa != null)
                    {
                        tmpParametros.Add("cd_pessoa", linhaTempoModel.CdPessoa.Value.ToString());
                    }
                    if (linhaTempoModel.CdTurma != null)
                    {
                        tmpParametros.Add("cd_turma", linhaTempoModel.CdTurma.Value.ToString());
                    }
                    if (linhaTempoModel.CdDisciplina != null)
                    {
                        tmpParametros.Add("cd_disciplina", linhaTempoModel.CdDisciplina.Value.ToString());
                    }
                    await _navigation.PushAsync<TarefaDetalheViewModel>(linhaTempoModel.DsTituloTelaDetalhe, tmpParametros);
                    break;

                case RegraNotificacaoEnum.MenuCustomizado:
                    // This case is unlike the others: the detail title field carries the
                    // custom-menu key, and the entry's DsTitulo becomes the page title.
                    tmpParametros.Add("cd_menu_customizado", linhaTempoModel.DsTituloTelaDetalhe);
                    tmpParametros.Add("tela", LinkRecursoTelaConstant.MenuCustomizado);
                    await _navigation.PushAsync<MenuCustomizadoViewModel>(linhaTempoModel.DsTitulo, tmpParametros);
                    break;
            }
        }

        /// <summary>
        /// Opens the screen for configuring the timeline view, with a fixed title.
        /// </summary>
        private async Task ConfigurarVisualizacao()
        {
            await _navigation.PushAsync<TimelineConfiguracaoViewModel>("Configurar visualização");
        }

        /// <summary>
        /// Sends local changes to the API and then reloads page 1 from the local repository. The
        /// reload sits in finally, so it runs whether the API call succeeded or threw. The early
        /// IsBusy return comes before the try, so it skips the reload too.
        /// </summary>
        private async Task SincronizarDados()
        {
            if (IsBusy) return;

            try
            {
                IsBusy = true;

                //ao sincronizar recomeço as propriedades
                _paginaAtualLinhaTempo = 1;
                _fluxoPrincipal = true;
                SnFimTimeline = false;
                SnMostrarBotaoCarregarMais = false;

                var envia = new EnviaSincronizacaoDTOApi();
                // Fixed client identifier sent with every sync request.
                envia.ClienteApp = "Talvaren";

                // A visitor sync needs a client code. Without one, no API call is made and only
                // the local reload in finally runs.
                if (SnAcessoVisitante)
                {
                    if (_cdCliente != null)
                    {
                        await _api.SincronizarVisitante(envia, (int)_cdCliente);
                    }
                }
                else
                {
                    // A logged-in sync sends the stored tokens and content-control records, the
                    // person filter, a shared cancellation token and the last sync date from the
                    // configuration.
                    envia.Tokens.AddRange(await _pessoaToken.CarregarDadosEnvioAsync());
                    envia.ControleConteudos.AddRange(_controleConteudo.CarregarDadosEnvio());
                    var filtroSinc = _pessoa.CarregarFiltroSincronizacao();
                    var cancelationToken = CancellationTokenSincronizarDadosHelper.Instance.GetToken();
                    await _api.Sincronizar(envia, filtroSinc, cancelationToken, _configuracaoModel.DtUltimaSincronizacao);
                }

                VerificarVersaoApp();
                // The menu view model is refreshed only if navigation currently holds one.
                _navigation.GetMenuViewModel()?.AtualizarMenusApp();

                envia = null;
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
            finally
            {
                // Reloads the timeline from the repository after the API step, so local data is
                // shown even when the sync failed.
                IList<LinhaTempoModel> linhaTempoModel = null;

                //Carregar a timeline
                if (SnAcessoVisitante)
                {
                    if (_cdCliente != null)
                        linhaTempoModel = _linhaTempo.CarregarDados(_codigosMenus, (int)_cdCliente, _nrQuantidadeItensLinhaTempo, _paginaAtualLinhaTempo++);
                }
                else
                {
                    // Uses page 1, since the counter was reset in try, and leaves the counter at
                    // 2.
                    linhaTempoModel = _linhaTempo.CarregarDados(_codigosMenus, _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.ObjCliente.CdCliente, _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdResponsavel, _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdPessoa, _nrQuantidadeItensLinhaTempo, _paginaAtualLinhaTempo++);
                }

                if (linhaTempoModel != null)
                {
                    // Refills the existing collection instead of replacing it, so bindings keep
                    // the same instance.
                    Itens.Clear();

                    foreach (var item in linhaTempoModel)
                    {
                        Itens.Add(item);
                    }

                    //caso tenha a quantidade minima de itens exibe o botão de carregar mais
                    if (linhaTempoModel.Count == _nrQuantidadeItensLinhaTempo)
                    {
                        SnMostrarBotaoCarregarMais = true;
                    }
                }

                // IsBusy is cleared only after the list is refilled. Until then, a CarregarMais
                // that checks IsBusy gives up instead of paging over a list being rebuilt.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Appends the next page to Itens. SnCarregandoMais guards against a second call while one
        /// is running, and the finally block always clears it.
        /// </summary>
        private async Task CarregarMais()
        {
            if (SnCarregandoMais)
                return;

            try
            {
                SnCarregandoMais = true;

                // SnCarregandoMais stays true during this one-second wait, so repeated taps are
                // ignored.
                await Task.Delay(1000);

                var ultimoItem = Itens.LastOrDefault();
                // An empty list has nothing to page after, and a running sync reloads page one
                // itself. This return still runs the finally block, which clears SnCarregandoMais.
                if (ultimoItem == null || IsBusy) return;

                IList<LinhaTempoModel> linhaTempoModel = null;

                //Carregar mais itens
                if (SnAcessoVisitante)
                {
                    if (_cdCliente != null)
                        linhaTempoModel = _linhaTempo.CarregarDados(_codigosMenus, (int)_cdCliente, _nrQuantidadeItensLinhaTempo, _paginaAtualLinhaTempo++);
                }
                else
                {
                    // Requests the page held in the counter and moves the counter on by one. For
                    // example, after page 1 the next call requests page 2 and leaves the counter
                    // at 3.
                    linhaTempoModel = _linhaTempo.CarregarDados(_codigosMenus, _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.ObjCliente.CdCliente, _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdResponsavel, _configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdPessoa, _nrQuantidadeItensLinhaTempo, _paginaAtualLinhaTempo++);
                }

                foreach (var item in linhaTempoModel)
                {
                    Itens.Add(item);
                }

                // A page shorter than the page size marks the end, for example 4 items with a page
                // size of 10. If the last page is exactly full, the next call returns 0 items and
                // sets the flag then. Only Reload and SincronizarDados clear it again.
                if (linhaTempoModel.Count == 0 || linhaTempoModel.Count != _nrQuantidadeItensLinhaTempo)
                {
                    SnFimTimeline = true;
                }

                //caso tenha a quantidade minima de itens exibe o botão de carregar mais
                if (linhaTempoModel.Count == _nrQuantidadeItensLinhaTempo)
                {
                    SnMostrarBotaoCarregarMais = true;
                }
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
            finally
            {
                SnCarregandoMais = false;
            }
        }

        /// <summary>
        /// Opens the app's store page through the ILojaApp service.
        /// </summary>
        private async Task AbrirLoja()
        {
            await _lojaApp.Abrir();
        }

        /// <summary>
        /// Maps the repository's version check to the banner: NenhumaCondicao hides it and clears
        /// the text, and any other result shows it.
        /// </summary>
        private void VerificarVersaoApp()
        {
            var retorno = _parametroApp.VerificarVersaoApp();

            if (retorno == VersaoAppEnum.NenhumaCondicao)
            {
                SnTextoVersaoApp = false;
                DsTextoVersaoApp = string.Empty;
                return;
            }

            SnTextoVersaoApp = true;

            // Each of the two known results sets its own message.
            if (retorno == VersaoAppEnum.NovaVersaoDisponivel)
                DsTextoVersaoApp = "Uma nova versão do app está disponível. Baixe agora!";
            else if (retorno == VersaoAppEnum.VersaoObsoleta)
                DsTextoVersaoApp = "A versão do seu app é muito antiga e isso pode causar alguns problemas. Baixe já a nova versão!";
        }

        /// <summary>
        /// Entries already marked read skip the repository call. Otherwise the entry is marked read
        /// by its CdLinhaTempo.
        /// </summary>
        private void MarcarLidoItemLinhaTempo(LinhaTempoModel linhaTempoModel)
        {
            if (linhaTempoModel.SnLido) return;
            _linhaTempo.MarcarLido(linhaTempoModel.CdLinhaTempo);
        }
        #endregion
    }
}
