/*
 * Declares the mobile API's HTTP endpoints under /mobile/v3.0 as a Refit interface, so Refit
 * generates the client that serializes request DTOs and deserializes responses. Login, sync,
 * content control, visitor and message posts all return the same RecebeSincronizacaoDTOApi shape,
 * while the fee (mensalidade) and server-time calls use GET.
 */
using Core.DTOs.Api;
using Refit;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IRoboApi
    {
        [Post("/mobile/v3.0/login")]
        Task<RecebeSincronizacaoDTOApi> Login([Body] EnviaLoginDTOApi enviaLoginDTOApi);

        /// <summary>
        /// The CancellationToken lets a caller abort a sync in progress; no other method here takes
        /// one. ds_filtro and dt_base become query string values, and dt_base is left out when
        /// null.
        /// </summary>
        [Post("/mobile/v3.0/sincronizacao")]
        Task<RecebeSincronizacaoDTOApi> Sincronizar([Body] EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, [AliasAs("ds_filtro")] string dsFiltro, CancellationToken cancellationToken, [AliasAs("dt_base")] string dtBase = null);

        [Post("/mobile/v3.0/controle-conteudo")]
        Task<RecebeSincronizacaoDTOApi> SincronizarControleConteudo([Body] EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, [AliasAs("ds_filtro")] string dsFiltro);

        [Post("/mobile/v3.0/visitante")]
        Task<RecebeSincronizacaoDTOApi> SincronizarVisitante([Body] EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, [AliasAs("cd_cliente")] int cdCliente, [AliasAs("dt_base")] string dtBase = null);

        [Post("/mobile/v3.0/recado")]
        Task<RecebeSincronizacaoDTOApi> EnviarRecado([Body] EnviaRecadoDTOApi recado);

        /// <summary>
        /// The {cdMensalidade} route segment is filled from the parameter carrying the same alias.
        /// </summary>
        [Get("/mobile/v3.0/mensalidade-linha-digitavel/{cdMensalidade}")]
        Task<RecebeLinhaDigitavelDTOApi> CarregarLinhaDigitavel([AliasAs("cdMensalidade")] int cdMensalidade);

        /// <summary>
        /// Returns the raw response content, so the caller reads and stores the file bytes itself.
        /// </summary>
        [Get("/mobile/v3.0/mensalidade-download/{cdMensalidade}")]
        Task<HttpContent> BaixarBoleto([AliasAs("cdMensalidade")] int cdMensalidade);

        /// <summary>
        /// Returning HttpResponseMessage gives the caller the status code and unparsed content
        /// instead of a deserialized object.
        /// </summary>
        [Get("/mobile/v3.0/mensalidade-instrucao/{cdMensalidade}")]
        Task<HttpResponseMessage> CarregarInstrucaoMensalidade([AliasAs("cdMensalidade")] int cdMensalidade);

        [Get("/mobile/v3.0/data-hora")]
        Task<RecebeDataHoraServidorDTOApi> CarregarDataHoraServidor();

        /// <summary>
        /// Null dependent or custom menu codes are left out of the query string.
        /// </summary>
        [Get("/mobile/v3.0/link-recurso")]
        Task<RecebeLinkRecursoDTOApi> CarregarLinkRecurso([AliasAs("ds_tela")] string dsTela, 
            [AliasAs("cd_pessoa")] int cdPessoa, 
            [AliasAs("cd_dependente")] int? cdDependente, 
            [AliasAs("cd_app_perfil_menu_customizado")] int? cdMenuCustomizado);
    }
}
