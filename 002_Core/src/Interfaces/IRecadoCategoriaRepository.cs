/*
 * Only stores message categories received from the API; it offers no reads.
 */
using Core.DTOs.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IRecadoCategoriaRepository
    {
        Task Sincronizar(IList<RecadoCategoria> recadoCategorias);
    }
}
