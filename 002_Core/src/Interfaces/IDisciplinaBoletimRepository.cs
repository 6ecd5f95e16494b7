/*
 * Report card subject queries keyed by enrolment and term, each taking a comparison date from the
 * caller. Sincronizar stores the server's DisciplinaBoletim list.
 */
using Core.DTOs;
using Core.DTOs.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Subjects of the report card, with their grades, averages and assessments.
    /// </summary>
    public interface IDisciplinaBoletimRepository
    {
        IList<BoletimListaGrupoDTO> CarregarDetalhes(int cdMatricula, int cdTurmaEtapa, int cdDisciplina, DateTimeOffset dtComparacao);

        DisciplinaBoletimDTO CarregarDisciplinaPorId(int cdMatricula, int cdTurmaEtapa, int cdDisciplina, DateTimeOffset dtComparacao);

        /// <summary>
        /// Lists subjects by the term number nrEtapa and the enrolment's class code, not by a
        /// cdTurmaEtapa code as the other two reads do.
        /// </summary>
        IList<DisciplinaBoletimDTO> CarregarDisciplinas(int cdMatricula, int nrEtapa, int cdTurmaMatricula, DateTimeOffset dtComparacao);

        Task Sincronizar(IList<DisciplinaBoletim> disciplinaBoletins);
    }
}
