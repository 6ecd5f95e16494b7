using Core.DTOs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Api = Core.DTOs.Api;

namespace Core.Interfaces
{
    /// <summary>
    /// Subjects of the lessons screen, with attendance and unread counts.
    /// </summary>
    public interface IDisciplinaAulaRepository
    {
        IList<DisciplinaAulaDTO> CarregarDisciplinas(int cdMatricula, int nrEtapa, int cdTurmaMatricula, DateTimeOffset dtComparacao);

        DisciplinaAulaDTO CarregarDisciplinaPorId(int cdMatricula, int cdTurmaEtapa, int cdDisciplina, DateTimeOffset dtComparacao);

        Task Sincronizar(IList<Api.DisciplinaAula> disciplinaAulas);
    }
}
