/*
 * Contract for per-client parameters: one entry, all entries or just the value, each looked up
 * with a client model, plus async storing of API parameter lists.
 */
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IParametroClienteRepository
    {
        ParametroClienteModel CarregarPorChave(string dsChave, ClienteModel clienteModel);

        IList<ParametroClienteModel> CarregarPorCliente(ClienteModel clienteModel);

        string CarregarValorPorChave(string dsChave, ClienteModel clienteModel);
        
        Task Sincronizar(IList<ParametroCliente> parametros);
    }
}
