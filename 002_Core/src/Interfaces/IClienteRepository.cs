using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Api = Core.DTOs.Api;

namespace Core.Interfaces
{
    /// <summary>
    /// Schools (clients) received from the server.
    /// </summary>
    public interface IClienteRepository
    {
        ClienteModel CarregarPorId(int id);

        Task Sincronizar(IList<Api.Cliente> clientes);
    }
}
