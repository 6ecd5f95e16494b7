/*
 * Sincronizar takes the server's Api.Curso list and is the only asynchronous member; the two
 * readers return CursoModel lists, either unfiltered or for one ClienteModel.
 */
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Api = Core.DTOs.Api;

namespace Core.Interfaces
{
    /// <summary>
    /// Courses offered, all or per school.
    /// </summary>
    public interface ICursoRepository
    {
        IList<CursoModel> CarregarCursos();

        IList<CursoModel> CarregarCursosCliente(ClienteModel clienteModel);

        Task Sincronizar(IList<Api.Curso> cursos);
    }
}
