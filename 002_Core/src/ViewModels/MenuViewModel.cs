/*
 * Drives the side menu: a header with name, photo and institution, a list of grouped menu entries,
 * and the navigation that runs when an entry is picked. Init and Recarregar read the saved
 * configuration. With no selected profile the view enters visitor mode, where AbreOpcoes,
 * AtualizarMenusApp and AdicionaPerfil return at once. ItemSelecionado maps an entry key to a
 * detail page, switches the profile, or opens a custom link, either inside the app through
 * MenuCustomizadoViewModel or outside through the system launcher. The _visualizandoMenu flag
 * records whether the list holds the app menus or the config menus, and AbreOpcoes toggles between
 * the two.
 */
using Core.Constants;
using Core.DTOs;
using Core.DTOs.Api;
using Core.Extensions;
using Core.Helpers;
using Core.Interfaces;
using Core.Models;
using Newtonsoft.Json;
using Humanizer;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class MenuViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;
        private readonly IMenuRepository _menu;
        private readonly IMainPagePlatform _mainPagePlatform;
        private readonly IPessoaRepository _pessoa;
        private readonly IConfiguracaoRepository _configuracao;
        private readonly IClienteRepository _cliente;
        private readonly IParametroClienteRepository _parametroCliente;
        private readonly IArquivo _arquivo;
        private readonly IAppResourceDictionary _appResourceDictionary;
        private readonly IApiService _api;
        private readonly IMessageRepository _message;

        private string _nomeAluno;
        private string _fotoAluno;
        private string _nomeInstituicao;
        private string _tituloMenu;
        private bool _snAcessoVisitante;

        public string NomeAluno { get { return _nomeAluno; } set { if (string.Equals(_nomeAluno, value, StringComparison.Ordinal)) { return; } _nomeAluno = value; OnPropertyChanged(nameof(NomeAluno)); } }
        public string FotoAluno { get { return _fotoAluno; } set { if (string.Equals(_fotoAluno, value, StringComparison.Ordinal)) { return; } _fotoAluno = value; OnPropertyChanged(nameof(FotoAluno)); } }
        public string NomeInstituicao { get { return _nomeInstituicao; } set { if (string.Equals(_nomeInstituicao, value, StringComparison.Ordinal)) { return; } _nomeInstituicao = value; OnPropertyChanged(nameof(NomeInstituicao)); } }
        public string TituloMenu { get { return _tituloMenu; } set { if (string.Equals(_tituloMenu, value, StringComparison.Ordinal)) { return; } _tituloMenu = value; OnPropertyChanged(nameof(TituloMenu)); } }
        /// <summary>
        /// Besides its own change, this also raises one for AbreOpcoesCommand, so bindings read the
        /// command again when visitor mode flips.
        /// </summary>
        public bool SnAcessoVisitante { get { return _snAcessoVisitante; } set { if (this._snAcessoVisitante == value) { return; } this._snAcessoVisitante = value; this.OnPropertyChanged(nameof(this.AbreOpcoesCommand)); this.OnPropertyChanged(nameof(this.SnAcessoVisitante)); } }

        /// <summary>
        /// Get-only, so it is always refilled in place with Clear and Add, and bindings keep the
        /// same instance.
        /// </summary>
        public ObservableCollection<MenuGrupoDTO> Menus { get; } = new ObservableCollection<MenuGrupoDTO>();

        public Command ItemSelecionadoCommand
        {
            get
            {
                // Each read of the property builds a new Command around ItemSelecionado.
                return new Command<MenuDTO>(async (obj) => await ItemSelecionado(obj));
            }
        }

        public Command AbreOpcoesCommand => new Command(AbreOpcoes);

        public Command AdicionaPerfilCommand => new Command(async () => await AdicionaPerfil());

        /// <summary>
        /// True while Menus holds the app menus from CarregarMenusApp and false while it holds the
        /// config menus. It starts as true because Init fills the app menus.
        /// </summary>
        private bool _visualizandoMenu = true;

        public MenuViewModel(
            INavigationRepository navigation,
            IMenuRepository menu,
            IMainPagePlatform mainPagePlatform,
            IPessoaRepository pessoa,
            IConfiguracaoRepository configuracao,
            IClienteRepository cliente,
            IParametroClienteRepository parametroCliente,
            IArquivo arquivo,
            IAppResourceDictionary appResourceDictionary,
            IApiService api,
            IMessageRepository message)
        {
            _navigation = navigation;
            _menu = menu;
            _mainPagePlatform = mainPagePlatform;
            _pessoa = pessoa;
            _configuracao = configuracao;
            _cliente = cliente;
            _parametroCliente = parametroCliente;
            _arquivo = arquivo;
            _appResourceDictionary = appResourceDictionary;
            _api = api;
            _message = message;
        }

        public override void Init()
        {
            // A null configuration leaves the header and the list exactly as they were.
            var model = _configuracao.Carregar();

            if (model == null)
            {
                return;
            }

            PessoaModel pessoaModel;

            // A missing selected profile means visitor access.
            if (model.ObjPerfilSelecionado == null)
            {
                this.SnAcessoVisitante = true;
                // When there is no single client code, NomeInstituicao keeps whatever value it
                // already had.
                int? codigoClienteUnico = CodigoClienteHelper.Instance.CarregarCodigoClienteUnico();

                if (codigoClienteUnico.HasValue)
                {
                    ClienteModel clienteModel = this._cliente.CarregarPorId(codigoClienteUnico.Value);
                    NomeInstituicao = clienteModel.DsCliente;
                }

                NomeAluno = "Visitante";
                FotoAluno = "icon_placeholder.png";
            }
            else
            {
                this.SnAcessoVisitante = false;
                pessoaModel = model.ObjPerfilSelecionado.ObjPessoa;
                NomeAluno = pessoaModel.DsNome;
                // The photo URL is the base URL, a slash and the person code; for example, person
                // 42 gives "<base>/42".
                FotoAluno = $"{AppConfig.ApiRoboFotoPerfilUrl}/{pessoaModel.CdPessoa}";
                NomeInstituicao = pessoaModel.ObjCliente.DsCliente;

                // The client's parameters are loaded into the app resource dictionary, the same
                // step that SelecionaConta performs.
                IList<ParametroClienteModel> parametros = _parametroCliente.CarregarPorCliente(pessoaModel.ObjCliente);
                _appResourceDictionary.SetAll(parametros);
            }

            // Receives the profile even when it is null, so visitors get whatever the repository
            // returns for a null profile.
            IList<MenuGrupoDTO> menus = _menu.CarregarMenusApp(model.ObjPerfilSelecionado);

            Menus.Clear();
            foreach (var item in menus)
            {
                Menus.Add(item);
            }

            this.TituloMenu = "Meus cursos";
        }

        /// <summary>
        /// Re-applies the saved profile. A visitor gets the timeline and then a full Init.
        /// Otherwise the theme is set, the header and menus are refreshed through SelecionaConta,
        /// and the platform theme is applied.
        /// </summary>
        public async Task Recarregar()
        {
            var model = _configuracao.Carregar();

            if (model == null)
            {
                return;
            }

            if (model.ObjPerfilSelecionado == null)
            {
                await _navigation.ChangeDetail<TimelineViewModel>("Linha do tempo", false);
                Init();
                return;
            }
            // App.Tema is assigned before SelecionaConta rebuilds the header and menus.
            App.Tema = model.ObjPerfilSelecionado.ObjPessoa.ObjCliente.DsTemaChave;
            SelecionaConta(model.ObjPerfilSelecionado.ObjPessoa);

            _mainPagePlatform.ConfigurarTema(model.ObjPerfilSelecionado.ObjPessoa.ObjCliente.DsTemaChave);

            // On Android the current detail page is kept. Other platforms open the timeline again.
            if (Device.RuntimePlatform != Device.Android)
            {
                await _navigation.ChangeDetail<TimelineViewModel>("Linha do tempo", true);
            }
        }

        
        /// <summary>
        /// Template 1 opens the enrolment screen modally and stops. A profile entry switches the
        /// profile and stops. Every other key runs through a chain of independent ifs, and a key
        /// that matches none of them does nothing.
        /// </summary>
        private async Task ItemSelecionado(MenuDTO item)
        {
            if (item.Template == 1)
            {
                await _navigation.PushModalAsync<MatriculaViewModel>("Meus cursos");
                return;
            }

            if (item.DsChave == MenuConstant.Perfil)
            {
                // The profile is saved first, because the later calls to Carregar inside
                // AtualizarMenusApp must read the new profile.
                _configuracao.SalvarPerfilSelecionado(item.ObjPerfil);
                ((App)Application.Current).ConfigurarTema();

                App.Tema = item.ObjPerfil.ObjPessoa.ObjCliente.DsTemaChave;

                _mainPagePlatform.ConfigurarTema(item.ObjPerfil.ObjPessoa.ObjCliente.DsTemaChave);

                // The header, the menus and the timeline are rebuilt for the new profile.
                SelecionaConta(item.ObjPerfil.ObjPessoa);
                await _navigation.ChangeDetail<TimelineViewModel>("Linha do tempo", true);

                return;
            }

            if (item.DsChave == MenuConstant.Boletim)
            {
                // iOS uses the single-page report view model, and every other platform uses the
                // tab variant. Aula below follows the same split.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await _navigation.ChangeDetail<BoletimViewModel>(item.DsMenu, false);
                }
                else
                {
                    await _navigation.ChangeDetail<BoletimTabViewModel>(item.DsMenu, false);
                }
            }

            if (item.DsChave == MenuConstant.Aula)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await _navigation.ChangeDetail<AulaViewModel>(item.DsMenu, false);
                }
                else
                {
                    await _navigation.ChangeDetail<AulaTabViewModel>(item.DsMenu, false);
                }
            }

            if (item.DsChave == MenuConstant.LinhaDoTempo)
            {
                await _navigation.ChangeDetail<TimelineViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.Curso)
            {
                await _navigation.ChangeDetail<CursoViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.GerenciarPerfil)
            {
                await _navigation.ChangeDetail<GerenciarPerfilViewModel>(item.DsMenu, false);

                // After the profile management page opens, the list toggles between app menus and
                // config menus; for a visitor it stays unchanged.
                AbreOpcoes();
            }

            if (item.DsChave == MenuConstant.Configuracao)
            {
                await _navigation.ChangeDetail<ConfiguracaoViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.Mensalidade)
            {
                await _navigation.ChangeDetail<MensalidadeViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.Horario)
            {
                await _navigation.ChangeDetail<HorarioViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.MaterialApoio)
            {
                await _navigation.ChangeDetail<MaterialApoioViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.Recado)
            {
                await _navigation.ChangeDetail<RecadoViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.Noticia)
            {
                await _navigation.ChangeDetail<NoticiaViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.AvaliacaoInstitucional)
            {
                await _navigation.ChangeDetail<AvaliacaoInstitucionalViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.GaleriaFoto)
            {
                var parameters = new Dictionary<string, string>();
                // The "tela" parameter carries the screen constant that the web resource view
                // model loads. TerminalAcesso and ParecerDescritivo below do the same.
                parameters.Add("tela", LinkRecursoTelaConstant.GaleriaFoto);
                await _navigation.ChangeDetail<GaleriaFotoViewModel>(item.DsMenu, parameters, false);
            }

            if (item.DsChave == MenuConstant.TerminalAcesso)
            {
                var parameters = new Dictionary<string, string>();
                parameters.Add("tela", LinkRecursoTelaConstant.TerminalAcesso);
                await _navigation.ChangeDetail<TerminalAcessoViewModel>(item.DsMenu, parameters, false);
            }

            if (item.DsChave == MenuConstant.ParecerDescritivo)
            {
                var parameters = new Dictionary<string, string>();
                parameters.Add("tela", LinkRecursoTelaConstant.ParecerDescritivo);
                await _navigation.ChangeDetail<ParecerDescritivoViewModel>(item.DsMenu, parameters, false);
            }

            if (item.DsChave == MenuConstant.Cantina)
            {
                await _navigation.ChangeDetail<CantinaViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.Rotina)
            {
                await _navigation.ChangeDetail<RotinaViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.Tarefa)
            {
                await _navigation.ChangeDetail<TarefaViewModel>(item.DsMenu, false);
            }

            if (item.DsChave == MenuConstant.MenuCustomizado)
            {
                // When SnAbrirLinkDentroApp is true, the link opens in an in-app page; otherwise
                // the link is fetched and handed to the system launcher.
                if (item.SnAbrirLinkDentroApp)
                {
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    // The key text equals MenuCustomizadoViewModel.CD_MENU_CUSTOMIZADO. Without
                    // it, that view model loads nothing.
                    parameters.Add("cd_menu_customizado", item.CdAppPerfilMenuCustomizado.ToString());
                    parameters.Add("tela", LinkRecursoTelaConstant.MenuCustomizado);
                    await this._navigation.ChangeDetail<MenuCustomizadoViewModel>(item.DsMenu, parameters, true);
                }
                else
                {
                    await this.CarregarEAbrirLinkMenuCustomizado(item);
                }
            }
        }

        /// <summary>
        /// Fetches the link for a custom menu entry and opens it outside the app. SnCarregandoLink
        /// on the entry ignores further taps while a request runs, and the finally block clears it
        /// whatever the outcome.
        /// </summary>
        private async Task CarregarEAbrirLinkMenuCustomizado(MenuDTO menuDTO)
        {
            if (menuDTO.SnCarregandoLink)
            {
                return;
            }

            try
            {
                menuDTO.SnCarregandoLink = true;

                ConfiguracaoModel configuracaoModel = this._configuracao.Carregar();
                PessoaModel pessoaModel = configuracaoModel?.ObjPerfilSelecionado?.ObjPessoa;

                // A missing profile throws a plain Exception, so it reaches the same catch block
                // and shows the default message.
                if (pessoaModel == null)
                {
                    throw new Exception();
                }

                int codigoResponsavel = pessoaModel.CdResponsavel;
                int codigoDependente = pessoaModel.CdPessoa;

                // The dependent code is sent only when it differs from the responsible code. For
                // example, responsible 10 and person 10 send null, while responsible 10 and person
                // 11 send 11.
                int? codigoDependenteApi = null;
                if (codigoResponsavel != codigoDependente)
                {
                    codigoDependenteApi = codigoDependente;
                }

                RecebeLinkRecursoDTOApi recebeLinkRecursoDTOApi =
                    await this._api
                        .CarregarLinkRecurso(
                            LinkRecursoTelaConstant.MenuCustomizado,
                            codigoResponsavel,
                            codigoDependenteApi,
                            menuDTO.CdAppPerfilMenuCustomizado);

                // A null or malformed DsLink makes the Uri constructor throw, which the catch
                // block turns into the default message.
                await Xamarin.Essentials.Launcher.OpenAsync(new Uri(recebeLinkRecursoDTOApi.DsLink));
            }
            catch (Exception e)
            {
                // The error is tracked before the message is built and shown.
                Plugins.AnalyticsPlugin.Instance.TrackError(e);
                string mensagem = await this.CarregarMensagemExcecao(e);
                await this.MostrarMensagemErro(mensagem);
            }
            finally
            {
                menuDTO.SnCarregandoLink = false;
            }
        }

        /// <summary>
        /// Returns the server's message for API errors and a connection message for WebException.
        /// Anything else, and an API error with an empty or non-JSON body, returns null, which
        /// becomes the default text.
        /// </summary>
        private async Task<string> CarregarMensagemExcecao(Exception e)
        {
            if (e is ApiException apiException)
            {
                RecebeRespostaErroDTOApi errorContent = await apiException.CarregarErroAsync();
                return errorContent?.Mensagem;
            }
            else if (e is WebException)
            {
                return "Sua conexão falhou ou o carregamento demorou muito? Aguarde alguns instantes e tente novamente.";
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A null message becomes the generic text. The title and the button text are fixed.
        /// </summary>
        private async Task MostrarMensagemErro(string mensagem = null)
        {
            if (mensagem == null)
            {
                mensagem = "Não foi possível visualizar as informações solicitadas.";
            }

            await this._message.Mensagem("Ops, algo está errado", mensagem, "Ok, entendi");
        }

        /// <summary>
        /// Visitors are ignored. Otherwise the list swaps between the config menus and the app
        /// menus, and the title changes with it. The flag and the title change even when the loaded
        /// menus are null, in which case the old list stays.
        /// </summary>
        private void AbreOpcoes()
        {
            if (SnAcessoVisitante)
            {
                return;
            }

            IList<MenuGrupoDTO> menus = null;
            if (_visualizandoMenu)
            {
                menus = _menu.CarregarMenusConfig();
                _visualizandoMenu = false;
                TituloMenu = "Informações do perfil";
            }
            else
            {
                menus = _menu.CarregarMenusApp(_configuracao.Carregar().ObjPerfilSelecionado);
                _visualizandoMenu = true;
                TituloMenu = "Meus cursos";
            }

            if (menus == null)
            {
                return;
            }

            Menus.Clear();
            foreach (var menu in menus)
            {
                Menus.Add(menu);
            }
        }

        /// <summary>
        /// Fills the header the same way as the non-visitor branch of Init and then rebuilds the
        /// app menus. It leaves SnAcessoVisitante unchanged, so while that flag is true the list is
        /// not refreshed.
        /// </summary>
        public void SelecionaConta(PessoaModel pessoaModel)
        {
            NomeAluno = pessoaModel.DsNome;
            FotoAluno = $"{AppConfig.ApiRoboFotoPerfilUrl}/{pessoaModel.CdPessoa}";
            NomeInstituicao = pessoaModel.ObjCliente.DsCliente;

            IList<ParametroClienteModel> parametros = _parametroCliente.CarregarPorCliente(pessoaModel.ObjCliente);
            _appResourceDictionary.SetAll(parametros);

            AtualizarMenusApp();
        }

        /// <summary>
        /// Sets the flag and the title before the null check, so a null result resets both and
        /// leaves the old list in place.
        /// </summary>
        public void AtualizarMenusApp()
        {
            if (SnAcessoVisitante)
            {
                return;
            }

            IList<MenuGrupoDTO> menus = _menu.CarregarMenusApp(_configuracao.Carregar().ObjPerfilSelecionado);
            _visualizandoMenu = true;
            TituloMenu = "Meus cursos";

            if (menus == null)
            {
                return;
            }

            Menus.Clear();
            foreach (var menu in menus)
            {
                Menus.Add(menu);
            }
        }

        public void SelecionaMatricula()
        {
            // Unlike AtualizarMenusApp, this runs in visitor mode too.
            IList<MenuGrupoDTO> menus = _menu.CarregarMenusApp(_configuracao.Carregar().ObjPerfilSelecionado);

            _visualizandoMenu = true;
            TituloMenu = "Meus cursos";

            Menus.Clear();

            foreach (var menu in menus)
            {
                Menus.Add(menu);
            }

            // The task returned by ChangeDetail is not awaited, so this method returns as soon as
            // the navigation starts.
            _navigation.ChangeDetail<TimelineViewModel>("Linha do tempo", true);
        }

        /// <summary>
        /// Marks the config view and fills the list with the config menus.
        /// </summary>
        public void AtualizaListaPerfis()
        {
            // Unlike AbreOpcoes, this leaves TituloMenu unchanged.
            IList<MenuGrupoDTO> menus = _menu.CarregarMenusConfig();

            _visualizandoMenu = false;
            Menus.Clear();
            foreach (var menu in menus)
            {
                Menus.Add(menu);
            }
        }

        /// <summary>
        /// Visitors are ignored. Otherwise the login flow opens with LOGADO set to "true".
        /// </summary>
        public async Task AdicionaPerfil()
        {
            if (SnAcessoVisitante)
            {
                return;
            }

            var parameters = new Dictionary<string, string>();
            parameters.Add("LOGADO", "true");
            await _navigation.GotoLoginAsync(parameters);
        }

        /// <summary>
        /// Works like SelecionaConta, but it loads the app menus without the visitor check and
        /// leaves _visualizandoMenu and TituloMenu untouched.
        /// </summary>
        public void AtualizarMenuLateral(PessoaModel pessoaModel)
        {
            NomeAluno = pessoaModel.DsNome;
            FotoAluno = $"{AppConfig.ApiRoboFotoPerfilUrl}/{pessoaModel.CdPessoa}";
            NomeInstituicao = pessoaModel.ObjCliente.DsCliente;

            IList<ParametroClienteModel> parametros = _parametroCliente.CarregarPorCliente(pessoaModel.ObjCliente);
            _appResourceDictionary.SetAll(parametros);

            IList<MenuGrupoDTO> menus = _menu.CarregarMenusApp(_configuracao.Carregar().ObjPerfilSelecionado);

            Menus.Clear();
            foreach (var item in menus)
            {
                Menus.Add(item);
            }
        }
    }
}
