/*
 * Copies a DisciplinaAulaModel into a view object with two display properties,
 * DsPercentualFrequenciaDisciplina and DsSituacaoDisciplina. Both start null and are filled only
 * when a caller picks a mode: MostrarSituacaoEFrequencia shows the regular frequency and
 * situation, and MostrarSituacaoEmExame swaps the situation for the exam one. The mode methods can
 * be called in any order, and the last call decides DsSituacaoDisciplina.
 */
using Core.Models;

namespace Core.DTOs
{
    public class DisciplinaAulaDTO
    {
        public string DsDisciplina { get; set; }

        public string DsTurma { get; set; }

        public bool SnDisciplinaForaTurmaMatricula { get; set; }

        public string DsPercentualFrequencia { get; set; }

        public string DsSituacao { get; set; }

        public string DsFalta { get; set; }

        public bool SnLido { get; set; }

        public int NrNaoLido { get; set; }

        public bool SnSituacaoExame { get; set; }

        public bool SnFaltouExame { get; set; }

        public double? VlExameFinal { get; set; }

        public int CdDisciplina { get; set; }

        public int CdTurmaEtapa { get; set; }

        public int CdMatricula { get; set; }

        public string DsSituacaoExame { get; private set; }

        public string DsPercentualFrequenciaDisciplina { get; private set; }

        public string DsSituacaoDisciplina { get; private set; }

        /// <summary>
        /// A null model throws NullReferenceException. SnLido, NrNaoLido, SnSituacaoExame,
        /// SnFaltouExame and VlExameFinal are not copied and keep their defaults (false, 0, null).
        /// </summary>
        public DisciplinaAulaDTO(DisciplinaAulaModel disciplinaAulaModel)
        {
            DsDisciplina = disciplinaAulaModel.DsDisciplina;
            DsTurma = disciplinaAulaModel.DsTurma;
            SnDisciplinaForaTurmaMatricula = disciplinaAulaModel.SnDisciplinaForaTurmaMatricula;
            DsPercentualFrequencia = disciplinaAulaModel.DsPercentualFrequencia;
            DsFalta = disciplinaAulaModel.DsFalta;
            DsSituacao = disciplinaAulaModel.DsSituacao;
            DsSituacaoExame = disciplinaAulaModel.DsSituacaoExame;
            DsPercentualFrequenciaDisciplina = null;
            DsSituacaoDisciplina = null;
            CdDisciplina = disciplinaAulaModel.CdDisciplina;
            CdTurmaEtapa = disciplinaAulaModel.CdTurmaEtapa;
            CdMatricula = disciplinaAulaModel.CdMatricula;
        }

        public void MostrarSituacaoEFrequencia()
        {
            DsPercentualFrequenciaDisciplina = DsPercentualFrequencia;
            DsSituacaoDisciplina = DsSituacao;
        }

        /// <summary>
        /// Leaves DsPercentualFrequenciaDisciplina untouched, so after MostrarSituacaoEFrequencia
        /// the frequency stays visible.
        /// </summary>
        public void MostrarSituacaoEmExame()
        {
            DsSituacaoDisciplina = DsSituacaoExame;
        }
    }
}
