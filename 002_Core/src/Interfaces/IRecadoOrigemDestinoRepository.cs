/*
 * Checks whether messages may pass from one group to another for a category and client, and stores
 * origin-destination rules from the API.
 */
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IRecadoOrigemDestinoRepository
    {
        bool VerificarOrigemDestino(int cdGrupoOrigem, int cdGrupoDestino, RecadoCategoriaModel recadoCategoriaModel,
            ClienteModel clienteModel);

        Task Sincronizar(IList<RecadoOrigenDestino> recadoOrigensDestinos);
    }
}
