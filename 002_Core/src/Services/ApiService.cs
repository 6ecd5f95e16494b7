/*
 * Calls the IRoboApi endpoints through a Refit client resolved for _url and writes the results
 * into local repositories. Login and both Sincronizar overloads follow the same path. Each one
 * stamps AppConfig.ApiDsDataDispositivo with the device clock, calls the endpoint and stops
 * without throwing when Sucesso is false. Otherwise it hands each result collection to its
 * repository through Salvar, records the sync date in _configuracao, and copies client parameters
 * into the app resources. SincronizarControleConteudo and SincronizarVisitante store smaller
 * subsets of the result. The remaining methods pass one request through to the API and return what
 * it gives back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using Core.Interfaces;
using Core.Models;
using Core.DTOs.Api;
using Humanizer;
using Core.Plugins;
using Xamarin.Essentials;

namespace Core.Services
{
    public class ApiService : IApiService
    {
        readonly IControleConteudoRepository _controleConteudo;
        readonly IClienteRepository _cliente;
        readonly IPessoaRepository _pessoa;
        readonly ICursoRepository _curso;
        readonly ITurmaRepository _turma;
        readonly IMatriculaRepository _matricula;
        readonly IMenuRepository _menu;
        readonly IMensalidadeRepository _mensalidade;
        readonly IRecadoCategoriaRepository _recadoCategoria;
        readonly IRecadoOrigemDestinoRepository _recadoOrigemDestino;
        readonly IRecadoChatRepository _recado;
        readonly INoticiaRepository _noticia;
        readonly ILinhaTempoRepository _timeline;
        readonly IPerfilRepository _perfil;
        readonly IConfiguracaoRepository _configuracao;
        readonly IParametroAppRepository _parametroApp;
        readonly IParametroClienteRepository _parametroCliente;
        readonly IPessoaTokenRepository _pessoaToken;
        readonly IAvaliacaoInstitucionalRepository _avaliacaoInstitucional;
        readonly IArquivo _arquivo;
        readonly IAppResourceDictionary _appResourceDictionary;
        readonly IEtapaRepository _etapa;
        readonly IDisciplinaBoletimRepository _disciplinaBoletim;
        readonly IDisciplinaAulaRepository _disciplinaAula;
        readonly IDisciplinaMaterialApoioRepository _disciplinaMaterialApoio;
        readonly IProvaRepository _prova;
        readonly IMediaRepository _media;
        readonly IParecerDescritivoRepository _parecerDescritivo;
        readonly IAulaRepository _aula;
        readonly IMaterialApoioRepository _materialApoio;
        readonly IMaterialApoioArquivoRepository _materialApoioArquivo;
        readonly IHorarioRepository _horario;
        readonly ICantinaSaldoRepository _cantinaSaldo;
        readonly ICantinaExtratoConsumoRepository _cantinaExtratoConsumo;
        readonly IRotinaRepository _rotina;
        readonly ITarefaRepository _tarefa;
        readonly IMenuCustomizadoRepository _menuCustomizado;

        // The setting API_URL (environment variable) overrides the shipped address.
        internal static string _url => Environment.GetEnvironmentVariable("API_URL")?.TrimEnd('/') ?? "https://app.talvaren.example";

        /// <summary>
        /// Stores the injected dependencies. Salvar hands most of these repositories one result
        /// collection each, while _pessoaToken, _configuracao and _appResourceDictionary are used
        /// directly by Login and the sync methods.
        /// </summary>
        public ApiService(IControleConteudoRepository controleConteudo,
                          IClienteRepository cliente,
                          IPessoaRepository pessoa,
                          ICursoRepository curso,
                          ITurmaRepository turma,
                          IMatriculaRepository matricula,
                          IMenuRepository menu,
                          IMensalidadeRepository mensalidade,
                          IRecadoCategoriaRepository recadoCategoria,
                          IRecadoOrigemDestinoRepository recadoOrigemDestino,
                          IRecadoChatRepository recado,
                          INoticiaRepository noticia,
                          ILinhaTempoRepository timeline,
                          IPerfilRepository perfil,
                          IConfiguracaoRepository configuracao,
                          IParametroAppRepository parametroApp,
                          IParametroClienteRepository parametroCliente,
                          IPessoaTokenRepository pessoaToken,
                          IAvaliacaoInstitucionalRepository avaliacaoInstitucional,
                          IArquivo arquivo,
                          IAppResourceDictionary appResourceDictionary,
                          IEtapaRepository etapa,
                          IDisciplinaBoletimRepository disciplinaBoletim,
                          IDisciplinaAulaRepository disciplinaAula,
                          IDisciplinaMaterialApoioRepository disciplinaMaterialApoio,
                          IProvaRepository prova,
                          IMediaRepository media,
                          IParecerDescritivoRepository parecerDescritivo,
                          IAulaRepository aula,
                          IMaterialApoioRepository materialApoio,
                          IMaterialApoioArquivoRepository materialApoioArquivo,
                          IHorarioRepository horario,
                          ICantinaSaldoRepository cantinaSaldo,
                          ICantinaExtratoConsumoRepository cantinaExtratoConsumo,
                          IRotinaRepository rotina,
                          ITarefaRepository tarefa,
                          IMenuCustomizadoRepository menuCustomizado)
        {
            _controleConteudo = controleConteudo;
            _cliente = cliente;
            _pessoa = pessoa;
            _curso = curso;
            _turma = turma;
            _matricula = matricula;
            _menu = menu;
            _mensalidade = mensalidade;
            _recadoCategoria = recadoCategoria;
            _recadoOrigemDestino = recadoOrigemDestino;
            _recado = recado;
            _noticia = noticia;
            _timeline = timeline;
            _perfil = perfil;
            _configuracao = configuracao;
            _parametroApp = parametroApp;
            _parametroCliente = parametroCliente;
            _pessoaToken = pessoaToken;
            _avaliacaoInstitucional = avaliacaoInstitucional;
            _arquivo = arquivo;
            _appResourceDictionary = appResourceDictionary;
            _etapa = etapa;
            _disciplinaBoletim = disciplinaBoletim;
            _disciplinaAula = disciplinaAula;
            _disciplinaMaterialApoio = disciplinaMaterialApoio;
            _prova = prova;
            _media = media;
            _parecerDescritivo = parecerDescritivo;
            _aula = aula;
            _materialApoio = materialApoio;
            _materialApoioArquivo = materialApoioArquivo;
            _horario = horario;
            _cantinaSaldo = cantinaSaldo;
            _cantinaExtratoConsumo = cantinaExtratoConsumo;
            _rotina = rotina;
            _tarefa = tarefa;
            _menuCustomizado = menuCustomizado;
        }

        public async Task Login(EnviaLoginDTOApi login)
        {
            // HH gives 24-hour local clock time and the offset is not written, so a quarter past
            // nine in the evening appears as 21:15:00 after the date, whatever the device's time
            // zone.
            AppConfig.ApiDsDataDispositivo = DateTimeOffset.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

            // _url is an expression-bodied property, so API_URL is read again on every call and a
            // changed value takes effect on the next request.
            var resultadoApi = await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).Login(login);
            // A failed login returns normally with nothing stored, so the caller cannot tell it
            // from a success through this Task alone.
            if (!resultadoApi.Sucesso)
            {
                return;
            }

            // Runs before the token, configuration and resource steps. If any repository write
            // throws, none of those later steps run and the exception reaches the caller.
            await Salvar(resultadoApi);

            // Adds one token entry per person's CdResponsavel, so a person listed twice is passed
            // to Adicionar twice.
            foreach (var pessoa in resultadoApi.Resultado.Pessoas)
            {
                await _pessoaToken.Adicionar(pessoa.CdResponsavel);
            }

            // Login records the server's sync time together with the person list, while the
            // Sincronizar overloads store only the date through SalvarDataSincronizacao.
            await _configuracao.Sincronizar(resultadoApi.Resultado.DtSincronizacao, resultadoApi.Resultado.Pessoas);

            // Must stay after the configuration step, because AtualizarResourceDictionary reads
            // the selected profile back through _configuracao.Carregar.
            AtualizarResourceDictionary(resultadoApi.Resultado.ParametrosCliente);
        }

        public async Task Sincronizar(EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, string dsFiltro, CancellationToken cancellationToken)
        {
            AppConfig.ApiDsDataDispositivo = DateTimeOffset.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

            // ConfigureAwait(false) means the repository writes and the resource update after this
            // await may run off the caller's context.
            var resultadoApi = await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).Sincronizar(enviaSincronizacaoDTOApi, dsFiltro, cancellationToken).ConfigureAwait(false);
            // An unsuccessful result leaves every repository and the stored sync date unchanged.
            if (!resultadoApi.Sucesso)
            {
                return;
            }

            await Salvar(resultadoApi);

            _configuracao.SalvarDataSincronizacao(resultadoApi.Resultado.DtSincronizacao);

            AtualizarResourceDictionary(resultadoApi.Resultado.ParametrosCliente);
        }

        /// <summary>
        /// A null dtBase delegates to the overload above. Otherwise dtBase is sent as text in the
        /// same invariant format as the device stamp.
        /// </summary>
        public async Task Sincronizar(EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, string dsFiltro, CancellationToken cancellationToken, DateTimeOffset? dtBase)
        {
            if (dtBase == null)
            {
                await Sincronizar(enviaSincronizacaoDTOApi, dsFiltro, cancellationToken);
                return;
            }

            AppConfig.ApiDsDataDispositivo = DateTimeOffset.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

            // Formats dtBase using its own clock time and drops its offset, so the same instant
            // held with two different offsets produces two different strings.
            var resultadoApi = await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).Sincronizar(enviaSincronizacaoDTOApi, dsFiltro, cancellationToken, dtBase.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).ConfigureAwait(false);
            if (!resultadoApi.Sucesso)
            {
                return;
            }

            await Salvar(resultadoApi);

            _configuracao.SalvarDataSincronizacao(resultadoApi.Resultado.DtSincronizacao);

            AtualizarResourceDictionary(resultadoApi.Resultado.ParametrosCliente);
        }

        /// <summary>
        /// Refreshes only _controleConteudo. No sync date is stored, no device stamp is checked
        /// afterwards, and app resources are not touched.
        /// </summary>
        public async Task SincronizarControleConteudo(EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, string dsFiltro)
        {
            AppConfig.ApiDsDataDispositivo = DateTimeOffset.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

            var resultadoApi = await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).SincronizarControleConteudo(enviaSincronizacaoDTOApi, dsFiltro);
            if (!resultadoApi.Sucesso)
            {
                return;
            }

            await SalvarControleConteudo(resultadoApi);
        }

        /// <summary>
        /// Unlike the other sync methods, this one does not stamp ApiDsDataDispositivo. It stores
        /// only the SalvarVisitante subset, saves the date through _configuracao.Salvar and leaves
        /// app resources unchanged.
        /// </summary>
        public async Task SincronizarVisitante(EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, int cdCliente)
        {
            var resultadoApi = await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).SincronizarVisitante(enviaSincronizacaoDTOApi, cdCliente);
            if (!resultadoApi.Sucesso)
            {
                return;
            }

            await SalvarVisitante(resultadoApi);

            _configuracao.Salvar(resultadoApi.Resultado.DtSincronizacao);
        }

        /// <summary>
        /// Writes the collections strictly one after another in this order, each await finishing
        /// before the next write starts; _pessoa and _perfil both receive Pessoas. An exception
        /// partway leaves the earlier repositories updated and the later ones not.
        /// </summary>
        async Task Salvar(RecebeSincronizacaoDTOApi resultadoApi)
        {
            await _controleConteudo.Sincronizar(resultadoApi.Resultado.ControleConteudosSincronizados);
            await _parametroApp.Sincronizar(resultadoApi.Resultado.ParametrosApp);
            await _cliente.Sincronizar(resultadoApi.Resultado.Clientes);
            await _parametroCliente.Sincronizar(resultadoApi.Resultado.ParametrosCliente);
            await _pessoa.Sincronizar(resultadoApi.Resultado.Pessoas);
            await _curso.Sincronizar(resultadoApi.Resultado.Cursos);
            await _turma.Sincronizar(resultadoApi.Resultado.Turmas);
            await _matricula.Sincronizar(resultadoApi.Resultado.Matriculas);
            await _menu.Sincronizar(resultadoApi.Resultado.Menus);
            await _mensalidade.Sincronizar(resultadoApi.Resultado.Mensalidades);
            await _recadoCategoria.Sincronizar(resultadoApi.Resultado.RecadoCategorias);
            await _recadoOrigemDestino.Sincronizar(resultadoApi.Resultado.RecadoOrigensDestinos);
            await _recado.Sincronizar(resultadoApi.Resultado.RecadoChats);
            await _noticia.Sincronizar(resultadoApi.Resultado.Noticias);
            await _avaliacaoInstitucional.Sincronizar(resultadoApi.Resultado.AvaliacoesInstitucionais);
            await _timeline.Sincronizar(resultadoApi.Resultado.LinhaTempo);
            await _perfil.Sincronizar(resultadoApi.Resultado.Pessoas);
            await _etapa.Sincronizar(resultadoApi.Resultado.Etapas);
            await _disciplinaBoletim.Sincronizar(resultadoApi.Resultado.DisciplinasBoletim);
            await _disciplinaAula.Sincronizar(resultadoApi.Resultado.DisciplinasAula);
            await _disciplinaMaterialApoio.Sincronizar(resultadoApi.Resultado.DisciplinasMaterialApoio);
            await _prova.Sincronizar(resultadoApi.Resultado.Provas);
            await _media.Sincronizar(resultadoApi.Resultado.Medias);
            await _parecerDescritivo.Sincronizar(resultadoApi.Resultado.ParecerDescritivo);
            await _aula.Sincronizar(resultadoApi.Resultado.Aulas);
            await _materialApoio.Sincronizar(resultadoApi.Resultado.MateriaisApoio);
            await _materialApoioArquivo.Sincronizar(resultadoApi.Resultado.MateriaisApoioArquivos);
            await _horario.Sincronizar(resultadoApi.Resultado.Horarios);
            await _cantinaSaldo.Sincronizar(resultadoApi.Resultado.CantinaSaldos);
            await _cantinaExtratoConsumo.Sincronizar(resultadoApi.Resultado.CantinaExtratosConsumo);
            await _rotina.Sincronizar(resultadoApi.Resultado.Rotinas);
            await _tarefa.Sincronizar(resultadoApi.Resultado.Tarefas);
            await _menuCustomizado.Sincronizar(resultadoApi.Resultado.MenusCustomizados);
        }

        /// <summary>
        /// Does nothing for a null or empty list, or when the saved configuration has no selected
        /// profile with a person and client. Only then does it touch the resources.
        /// </summary>
        void AtualizarResourceDictionary(IList<ParametroCliente> parametrosCliente)
        {
            if (parametrosCliente == null)
            {
                return;
            }

            if (parametrosCliente.Count == 0)
            {
                return;
            }

            var configuracao = _configuracao.Carregar();

            if (configuracao?.ObjPerfilSelecionado?.ObjPessoa?.ObjCliente == null)
            {
                return;
            }

            // UpdateAll keeps only the parameters whose CdCliente matches this client, so entries
            // for other clients in the same result are ignored.
            _appResourceDictionary.UpdateAll(configuracao.ObjPerfilSelecionado.ObjPessoa.ObjCliente, parametrosCliente);
        }

        async Task SalvarControleConteudo(RecebeSincronizacaoDTOApi resultadoApi)
        {
            await _controleConteudo.Sincronizar(resultadoApi.Resultado.ControleConteudosSincronizados);
        }

        /// <summary>
        /// Covers only the seven collections below. Client parameters are written before Clientes
        /// here, the reverse of Salvar's order.
        /// </summary>
        async Task SalvarVisitante(RecebeSincronizacaoDTOApi resultadoApi)
        {
            await _parametroApp.Sincronizar(resultadoApi.Resultado.ParametrosApp);
            await _parametroCliente.Sincronizar(resultadoApi.Resultado.ParametrosCliente);
            await _cliente.Sincronizar(resultadoApi.Resultado.Clientes);
            await _curso.Sincronizar(resultadoApi.Resultado.Cursos);
            await _menu.Sincronizar(resultadoApi.Resultado.Menus);
            await _noticia.Sincronizar(resultadoApi.Resultado.Noticias);
            await _timeline.Sincronizar(resultadoApi.Resultado.LinhaTempo);
        }

        /// <summary>
        /// Reduces the response to its Sucesso flag. Exceptions from the HTTP call are not caught
        /// here.
        /// </summary>
        public async Task<bool> EnviarRecado(EnviaRecadoDTOApi recado)
        {
            var resultadoApi = await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).EnviarRecado(recado);

            return resultadoApi.Sucesso;
        }

        public async Task<RecebeLinhaDigitavelDTOApi> CarregarLinhaDigitavel(int cdMensalidade)
        {
            // Pass-through: the DTO is returned as received and any exception from the call
            // propagates.
            return await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).CarregarLinhaDigitavel(cdMensalidade);
        }

        /// <summary>
        /// Returns the raw HttpContent, leaving reading and disposing it to the caller.
        /// </summary>
        public async Task<HttpContent> BaixarBoleto(int cdMensalidade)
        {
            return await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).BaixarBoleto(cdMensalidade);
        }

        /// <summary>
        /// Returns the whole HttpResponseMessage without checking its status code.
        /// </summary>
        public async Task<HttpResponseMessage> CarregarInstrucaoMensalidade(int cdMensalidade)
        {
            return await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).CarregarInstrucaoMensalidade(cdMensalidade);
        }

        /// <summary>
        /// This is the only call here that never throws. A false Sucesso is turned into an
        /// exception so it is tracked the same way as a transport error, and both paths end in
        /// null.
        /// </summary>
        public async Task<DateTimeOffset?> CarregarDataHoraServidor()
        {
            try
            {
                var resultadoApi = await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).CarregarDataHoraServidor();
                if (!resultadoApi.Sucesso)
                {
                    throw new Exception();
                }

                return resultadoApi.DtServidor;
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }

            return null;
        }

        /// <summary>
        /// cdDependente and cdMenuCustomizado are optional and sent as null when absent. Errors
        /// propagate, as in the other pass-through calls.
        /// </summary>
        public async Task<RecebeLinkRecursoDTOApi> CarregarLinkRecurso(string dsTela, int cdPessoa, int? cdDependente, int? cdMenuCustomizado)
        {
            return await RefitPlugin.Instance.ResolveApi<IRoboApi>(_url).CarregarLinkRecurso(dsTela, cdPessoa, cdDependente, cdMenuCustomizado);
        }
    }
}
