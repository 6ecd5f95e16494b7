/*
 * Lesson queries keyed by enrolment, term and subject, with per-lesson read tracking. Sincronizar
 * stores the server's Aula list as local AulaModel rows.
 */
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Lessons of an enrolment per term and subject.
    /// </summary>
    public interface IAulaRepository
    {
        IList<AulaModel> CarregarAulas(int cdMatricula, int cdTurmaEtapa, int cdDisciplina);

        /// <summary>
        /// Looks a lesson up by the per-student lesson code instead of by enrolment and lesson.
        /// </summary>
        AulaModel CarregarPorAulaAluno(int cdAulaAluno);

        AulaModel CarregarPorId(int cdMatricula, int cdAula);

        int CarregarTotalNaoLido(int cdMatricula, int cdTurmaEtapa, int cdDisciplina);

        void MarcarLido(int cdMatricula, int cdAula);

        Task Sincronizar(IList<Aula> aulas);
    }
}
