/*
 * Subject list for support material, keyed by enrolment and class rather than term, and filled by
 * Sincronizar from the server's DisciplinaMaterialApoio list.
 */
using Core.DTOs;
using Core.DTOs.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Subjects that have support material, with unread counts.
    /// </summary>
    public interface IDisciplinaMaterialApoioRepository
    {
        DisciplinaMaterialApoioDTO CarregarDisciplinaPorId(int cdMatricula, int cdTurma, int cdDisciplina);

        /// <summary>
        /// Takes the enrolment's class code and no term.
        /// </summary>
        IList<DisciplinaMaterialApoioDTO> CarregarDisciplinas(int cdMatricula, int cdTurmaMatricula);

        Task Sincronizar(IList<DisciplinaMaterialApoio> disciplinaMateriais);
    }
}
