/*
 * Copies names, flags, material count text and the CdDisciplina, CdMatricula and CdTurma keys from
 * a DisciplinaMaterialApoioModel into a settable view object.
 */
using Core.Models;

namespace Core.DTOs
{
    public class DisciplinaMaterialApoioDTO
    {
        public string DsDisciplina { get; set; }

        public string DsTurma { get; set; }

        public bool SnDisciplinaForaTurmaMatricula { get; set; }

        public string DsQuantidadeMateriais { get; set; }

        public bool SnLido { get; set; }

        public int NrNaoLido { get; set; }

        public int CdDisciplina { get; set; }

        public int CdMatricula { get; set; }

        public int CdTurma { get; set; }

        /// <summary>
        /// A null model throws NullReferenceException. SnLido and NrNaoLido are not copied, so they
        /// stay false and 0 until a caller sets them.
        /// </summary>
        public DisciplinaMaterialApoioDTO(DisciplinaMaterialApoioModel disciplinaMaterialApoioModel)
        {
            DsDisciplina = disciplinaMaterialApoioModel.DsDisciplina;
            DsTurma = disciplinaMaterialApoioModel.DsTurma;
            SnDisciplinaForaTurmaMatricula = disciplinaMaterialApoioModel.SnDisciplinaForaTurmaMatricula;
            DsQuantidadeMateriais = disciplinaMaterialApoioModel.DsQuantidadeMateriais;
            CdDisciplina = disciplinaMaterialApoioModel.CdDisciplina;
            CdMatricula = disciplinaMaterialApoioModel.CdMatricula;
            CdTurma = disciplinaMaterialApoioModel.CdTurma;
        }
    }
}
