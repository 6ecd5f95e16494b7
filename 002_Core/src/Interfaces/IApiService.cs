using Core.DTOs.Api;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Calls to the school's server; the sync calls also store what the server sends back.
    /// </summary>
    public interface IApiService
    {
        Task Login(EnviaLoginDTOApi login);

        /// <summary>
        /// A null dtBase asks for everything, as on a first sync.
        /// </summary>
        Task Sincronizar(EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, string dsFiltro, CancellationToken cancellationToken, DateTimeOffset? dtBase);

        Task SincronizarControleConteudo(EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, string dsFiltro);

        Task SincronizarVisitante(EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, int cdCliente);

        Task<bool> EnviarRecado(EnviaRecadoDTOApi recado);

        Task<RecebeLinhaDigitavelDTOApi> CarregarLinhaDigitavel(int cdMensalidade);

        Task<HttpContent> BaixarBoleto(int cdMensalidade);

        Task<HttpResponseMessage> CarregarInstrucaoMensalidade(int cdMensalidade);

        /// <summary>
        /// Null when the server cannot be reached or answers with a failure.
        /// </summary>
        Task<DateTimeOffset?> CarregarDataHoraServidor();

        Task<RecebeLinkRecursoDTOApi> CarregarLinkRecurso(string dsTela, int cdPessoa, int? cdDependente, int? cdMenuCustomizado);
    }
}
