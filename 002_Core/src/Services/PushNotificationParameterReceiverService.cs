/*
 * Turns the key-value payload of a push notification into an app state and a screen.
 * ReceiveAndRedirectAsync first selects the profile named by cd_pessoa, and the enrollment named
 * by cd_matricula when that loads, saving them in the configuration and applying the client's
 * theme and side menu. It then runs a data synchronization behind a waiting message, and finally
 * replaces the detail page with the view model picked by the "tela" parameter. Lookups that come
 * back empty become MobileException with a user-facing text, and any failure is tracked through
 * the analytics plugin and ends in one error dialog, with the MobileException text appended when
 * there is one.
 */
using Core.Constants;
using Core.Exceptions;
using Core.Helpers;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.Services
{
    public class PushNotificationParameterReceiverService : IPushNotificationParameterReceiverService
    {
        private readonly INavigationRepository _navigation;
        private readonly IMessageRepository _message;
        private readonly IMatriculaRepository _matricula;
        private readonly IPessoaRepository _pessoa;
        private readonly IPerfilRepository _perfil;
        private readonly IConfiguracaoRepository _configuracao;
        private readonly IMainPagePlatform _mainPagePlatform;
        private readonly IApiService _api;

        public PushNotificationParameterReceiverService(INavigationRepository navigation,
                                                        IMessageRepository message,
                                                        IMatriculaRepository matricula,
                                                        IPessoaRepository pessoa,
                                                        IPerfilRepository perfil,
                                                        IConfiguracaoRepository configuracao,
                                                        IMainPagePlatform mainPagePlatform,
                                                        IApiService api)
        {
            _navigation = navigation;
            _message = message;
            _matricula = matricula;
            _pessoa = pessoa;
            _perfil = perfil;
            _configuracao = configuracao;
            _mainPagePlatform = mainPagePlatform;
            _api = api;
        }

        /// <summary>
        /// The order matters: the profile is saved before synchronization, which reads the
        /// configuration, and navigation comes last. Each stage is separated by a fixed 500 ms
        /// wait, so at least 1.5 s pass before the screen changes.
        /// </summary>
        public async Task ReceiveAndRedirectAsync(Dictionary<string, string> parameters)
        {
            try
            {
                await Task.Delay(500);
                SelecionarPerfilApp(parameters);
                await Task.Delay(500);
                // SincronizarDados is handed to AguardarAcao, which runs it under the "Carregando
                // informações" text. If its MobileException comes back out of this call, the first
                // catch below shows it.
                await _message.AguardarAcao("Carregando informações", SincronizarDados);
                await Task.Delay(500);

                // Both parameters are required. A missing "tela" or "titulo_tela" throws
                // MobileException naming the key, after the profile has already been saved and
                // synchronized but before any navigation.
                string tela = CarregarParametroPorNome(parameters, "tela");
                string tituloTela = CarregarParametroPorNome(parameters, "titulo_tela");
                // Always true, and passed to every ChangeDetail call below.
                var apagarCacheNavegacao = true;

                // Values are compared with ordinal, case-sensitive string equality, so "aula"
                // reaches the final else. Each branch first closes the top modal page and then
                // swaps the detail page. The _LISTA, _DETALHE and LinkRecursoTelaConstant screens
                // also receive the whole parameter dictionary; the others receive only the title.
                if (tela == "AULA")
                {   
                    await _navigation.PopModalAsync();
                    // iOS gets the plain AulaViewModel and every other platform gets the tab
                    // variant. BOLETIM below splits the same way.
                    if (Device.RuntimePlatform == Device.iOS)
                        await _navigation.ChangeDetail<AulaViewModel>(tituloTela, apagarCacheNavegacao);
                    else
                        await _navigation.ChangeDetail<AulaTabViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "AULA_LISTA")
                {
                    await _navigation.PopModalAsync();
                    // Passing parameters hands the target view model the full payload, not just
                    // the title.
                    await _navigation.ChangeDetail<AulaListaViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "AULA_DETALHE")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<AulaDetalheViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "AVALIACAO_INSTITUCIONAL")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<AvaliacaoInstitucionalViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "AVALIACAO_INSTITUCIONAL_DETALHE")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<AvaliacaoInstitucionalDetalheViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "BOLETIM")
                {
                    await _navigation.PopModalAsync();
                    if (Device.RuntimePlatform == Device.iOS)
                        await _navigation.ChangeDetail<BoletimViewModel>(tituloTela, apagarCacheNavegacao);
                    else
                        await _navigation.ChangeDetail<BoletimTabViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "BOLETIM_LISTA")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<BoletimListaViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "BOLETIM_DETALHE")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<BoletimDetalheViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "CANTINA")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<CantinaViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "CURSO")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<CursoViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == LinkRecursoTelaConstant.GaleriaFoto)
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<GaleriaFotoViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "HORARIO")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<HorarioViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "MATERIAL_APOIO")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<MaterialApoioViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "MATERIAL_APOIO_LISTA")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<MaterialApoioListaViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "MATERIAL_APOIO_DETALHE")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<MaterialApoioDetalheViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "MATRICULA")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<MatriculaViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "MENSALIDADE")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<MensalidadeViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "MENSALIDADE_DETALHE")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<MensalidadeDetalheViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "NOTICIA")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<NoticiaViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "NOTICIA_DETALHE")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<NoticiaDetalheViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == LinkRecursoTelaConstant.ParecerDescritivo)
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<ParecerDescritivoViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "RECADO")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<RecadoViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "RECADO_DETALHE")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<RecadoDetalheViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "ROTINA")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<RotinaViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "ROTINA_DETALHE")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<RotinaDetalheViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == "TAREFA")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<TarefaViewModel>(tituloTela, apagarCacheNavegacao);
                }
                else if (tela == "TAREFA_DETALHE")
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<TarefaDetalheViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == LinkRecursoTelaConstant.TerminalAcesso)
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<TerminalAcessoViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else if (tela == LinkRecursoTelaConstant.MenuCustomizado)
                {
                    await _navigation.PopModalAsync();
                    await _navigation.ChangeDetail<MenuCustomizadoViewModel>(tituloTela, parameters, apagarCacheNavegacao);
                }
                else
                {
                    // An unknown screen name, such as "AULAS", ends here, and its value is put
                    // into the message the user sees.
                    throw new MobileException($"O valor do parâmetro \"tela\" é inválido. Valor informado: {tela}"); 
                }
            }
            catch (MobileException ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                await MostrarMensagemErro(ex.Message);
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                await MostrarMensagemErro(string.Empty);
            }
        }
        
        /// <summary>
        /// Runs before synchronization. cd_pessoa, the person and the person's profile are
        /// mandatory, and a failure in any of them stops the whole redirect. The profile is saved
        /// before the enrollment is attempted.
        /// </summary>
        private void SelecionarPerfilApp(Dictionary<string, string> parameters)
        {
            int cdPessoa = Convert.ToInt32(CarregarParametroPorNome(parameters, "cd_pessoa"));
            PessoaModel pessoaModel = CarregarPessoa(cdPessoa);
            PerfilModel perfilModel = CarregarPerfilPessoa(pessoaModel);

            _configuracao.SalvarPerfilSelecionado(perfilModel);

            // The enrollment is optional. A missing or non-numeric cd_matricula, or one that is
            // not found, is only tracked; the profile stays selected and no enrollment is saved
            // here.
            try
            {
                int cdMatricula = Convert.ToInt32(CarregarParametroPorNome(parameters, "cd_matricula"));
                MatriculaModel matriculaModel = CarregarMatricula(cdMatricula);

                _configuracao.SalvarMatriculaPerfilSelecionado(matriculaModel);
            }
            catch(Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }

            // The client's theme key is set both on the App static and on the platform main page.
            App.Tema = perfilModel.ObjPessoa.ObjCliente.DsTemaChave;
            _mainPagePlatform.ConfigurarTema(perfilModel.ObjPessoa.ObjCliente.DsTemaChave);

            // The side menu is refreshed for the selected student.
            AtualizarMenuLateral(perfilModel.ObjPessoa);
        }

        /// <summary>
        /// A present key returns its value as stored. An absent key throws MobileException with the
        /// key name, so the dialog tells the user which key was missing.
        /// </summary>
        private string CarregarParametroPorNome(Dictionary<string, string> parameters, string nome)
        {
            if (parameters.TryGetValue(nome, out string valor))
                return valor;

            throw new MobileException($"O parâmetro \"{nome}\" não foi informado.");
        }

        /// <summary>
        /// Turns a null lookup into MobileException. SelecionarPerfilApp catches it and only tracks
        /// it.
        /// </summary>
        private MatriculaModel CarregarMatricula(int cdMatricula)
        {
            var matriculaModel = _matricula.CarregarPorId(cdMatricula);
            if (matriculaModel == null)
                throw new MobileException("As informações da matrícula não foram carregadas.");

            return matriculaModel;
        }
        
        /// <summary>
        /// A null result becomes MobileException, and its text reaches the error dialog because the
        /// caller does not catch it.
        /// </summary>
        private PessoaModel CarregarPessoa(int cdPessoa)
        {
            var pessoaModel = _pessoa.CarregaPorId(cdPessoa);
            if (pessoaModel == null)
                throw new MobileException("As informações do aluno não foram carregadas.");

            return pessoaModel;
        }

        /// <summary>
        /// A person without a profile stops the redirect with a MobileException.
        /// </summary>
        private PerfilModel CarregarPerfilPessoa(PessoaModel pessoaModel)
        {
            var perfilModel = _perfil.CarregarPerfilPessoa(pessoaModel);
            if (perfilModel == null)
                throw new MobileException("Um perfil para o aluno não foi encontrado.");

            return perfilModel;
        }

        private void AtualizarMenuLateral(PessoaModel pessoaModel)
        {
            // When there is no menu view model, nothing happens.
            _navigation.GetMenuViewModel()?.AtualizarMenuLateral(pessoaModel);
        }

        private async Task SincronizarDados()
        {
            try
            {
                string filtro = _pessoa.CarregarFiltroSincronizacao();
                var cancellationTokenHelper = CancellationTokenSincronizarDadosHelper.Instance;
                // Cancel is called on the shared helper before GetToken is read for this call, so
                // keep that order when changing this block.
                cancellationTokenHelper.Cancel();
                var configuracaoModel = _configuracao.Carregar();

                var dtUltimaSincronizacao = configuracaoModel?.DtUltimaSincronizacao;
                // With no configuration or no last-sync date, nothing is synchronized and the
                // method returns normally, so navigation still goes ahead.
                if (!dtUltimaSincronizacao.HasValue)
                {
                    return;
                }

                var enviaSincronizacaoDTOApi = new DTOs.Api.EnviaSincronizacaoDTOApi
                {
                    ClienteApp = "Talvaren"
                };

                // The last-sync date, the filter and the helper's token are all passed to the API
                // sync call.
                await _api.Sincronizar(enviaSincronizacaoDTOApi, filtro, cancellationTokenHelper.GetToken(), dtUltimaSincronizacao.Value);
            }
            catch(Exception ex)
            {
                // Every failure, including cancellation, is tracked and replaced with a generic
                // MobileException, so the user sees this text and not the original message.
                AnalyticsPlugin.Instance.TrackError(ex);
                throw new MobileException("Houve um problema ao sincronizar as informações.");
            }
        }

        private async Task MostrarMensagemErro(string descricao)
        {
            // Trim removes the trailing space when the description is empty, so the generic case
            // ends at "push." with no extra blank.
            await _message.Mensagem("Ops, algo está errado", $"Não foi possível carregar a notificação push. {descricao}".Trim(), "Ok, entendi");
        }
    }
}
