/*
 * Serves exam records from a static list that callers assign before use. Queries filter that list
 * by class, discipline, person and stage number.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace Core.Fake
{
    public class FiProvaFake : IFiProvaRepository
    {
        /// <summary>
        /// Static, so it is shared by every instance. While it is null, each query throws
        /// ArgumentNullException.
        /// </summary>
        public static List<FiProvaModel> FiProvas;

        public FiProvaModel CarregarPorId(int id)
        {
            return FiProvas
                .Where(p => p.CdFiProva == id)
                .FirstOrDefault();
        }

        public IList<FiProvaModel> CarregarPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            // Matches use == on the model objects, which is reference identity unless those types
            // override it. The stage number comes from the class-stage argument, and results are
            // ordered by exam date.
            return FiProvas
                .Where(p => p.ObjTurma == turmaEtapaModel.ObjTurma)
                .Where(p => p.ObjDisciplina == disciplinaModel)
                .Where(p => p.ObjPessoa == pessoaModel)
                .Where(p => p.NrEtapa == turmaEtapaModel.NrEtapa)
                .OrderBy(p => p.DtProva)
                .ToList();
        }

        /// <summary>
        /// Counts the unread exams in that same filtered list, giving 0 when none match.
        /// </summary>
        public int CarregarTotalNaoLidoPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel) =>
            CarregarPorTurmaDisciplinaPessoa(turmaEtapaModel, disciplinaModel, pessoaModel).Count(p => !p.SnLido);
    }
}
