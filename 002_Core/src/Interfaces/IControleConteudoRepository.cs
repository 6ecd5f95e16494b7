using Core.DTOs.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Received and read receipts waiting to be sent to the server.
    /// </summary>
    public interface IControleConteudoRepository
    {
        IList<ControleConteudo> CarregarDadosEnvio();

        Task Sincronizar(IList<ControleConteudoSincronizado> controleConteudosSincronizados);
    }
}
