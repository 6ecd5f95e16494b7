/*
 * Looks up a class by integer id and stores classes received from the API.
 */
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface ITurmaRepository
    {
        TurmaModel CarregarPorId(int id);
        
        Task Sincronizar(IList<Turma> turmas);
    }
}
