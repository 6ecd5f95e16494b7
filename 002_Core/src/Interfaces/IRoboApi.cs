using Core.DTOs.Api;
using Refit;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IRoboApi
    {
        [Headers("Content-Type: application/json; charset=utf-8")]
        [Post("/api/comum/v1/Login")]
        Task<RecebeSincronizacaoDTOApi> Login(EnviaLoginDTOApi enviaLoginDTOApi);

        [Headers("Content-Type: application/json; charset=utf-8")]
        [Post("/api/comum/v1/Sincronizar")]
        Task<RecebeSincronizacaoDTOApi> Sincronizar(EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, string dsFiltro, CancellationToken cancellationToken, string dtBase);

        [Headers("Content-Type: application/json; charset=utf-8")]
        [Post("/api/comum/v1/SincronizarControleConteudo")]
        Task<RecebeSincronizacaoDTOApi> SincronizarControleConteudo(EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, string dsFiltro);

        [Headers("Content-Type: application/json; charset=utf-8")]
        [Post("/api/comum/v1/SincronizarVisitante")]
        Task<RecebeSincronizacaoDTOApi> SincronizarVisitante(EnviaSincronizacaoDTOApi enviaSincronizacaoDTOApi, int cdCliente, string dtBase);

        [Headers("Content-Type: application/json; charset=utf-8")]
        [Post("/api/comum/v1/EnviarRecado")]
        Task<RecebeSincronizacaoDTOApi> EnviarRecado(EnviaRecadoDTOApi recado);

        [Headers("Content-Type: application/json; charset=utf-8")]
        [Get("/api/comum/v1/CarregarLinhaDigitavel")]
        Task<RecebeLinhaDigitavelDTOApi> CarregarLinhaDigitavel(int cdMensalidade);

        [Headers("Content-Type: application/json; charset=utf-8")]
        [Get("/api/comum/v1/BaixarBoleto")]
        Task<HttpContent> BaixarBoleto(int cdMensalidade);

        [Headers("Content-Type: application/json; charset=utf-8")]
        [Get("/api/comum/v1/CarregarInstrucaoMensalidade")]
        Task<HttpResponseMessage> CarregarInstrucaoMensalidade(int cdMensalidade);

        [Headers("Content-Type: application/json; charset=utf-8")]
        [Get("/api/comum/v1/CarregarDataHoraServidor")]
        Task<RecebeDataHoraServidorDTOApi> CarregarDataHoraServidor();

        [Headers("Content-Type: application/json; charset=utf-8")]
        [Get("/api/comum/v1/CarregarLinkRecurso")]
        Task<RecebeLinkRecursoDTOApi> CarregarLinkRecurso(string dsTela, int cdPessoa, int? cdDependente, int? cdMenuCustomizado);
    }
}
