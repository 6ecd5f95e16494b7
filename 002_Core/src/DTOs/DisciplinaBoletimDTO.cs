/*
 * Builds a view object from a DisciplinaBoletimModel and turns both situation color strings into
 * Colors via ToColor, so a null or unparsable string becomes Transparent. The displayed grade and
 * situation start empty (null, Transparent) and are chosen afterwards. MostrarVlNota or
 * MostrarVlMediaFinal picks which value fills VlNotaMediaDisciplina, and MostrarSituacaoDaFicha or
 * MostrarSituacaoEmExame copies text and color as a pair. The two pairs of methods are
 * independent, and within a pair the last call wins.
 */
using Core.Extensions;
using Core.Models;
using Xamarin.Forms;

namespace Core.DTOs
{
    public class DisciplinaBoletimDTO
    {
        public string DsDisciplina { get; set; }

        public string DsTurma { get; set; }

        public bool SnDisciplinaForaTurmaMatricula { get; set; }

        public double? VlNota { get; set; }

        public double? VlMediaFinal { get; set; }

        public string DsSituacao { get; set; }

        public Color CorSituacao { get; set; }

        public bool SnLido { get; set; }

        public int NrNaoLido { get; set; }

        public int CdDisciplina { get; set; }

        public int CdTurmaEtapa { get; set; }

        public double? VlNotaMediaDisciplina { get; private set; }

        public string DsSituacaoDisciplina { get; private set; }

        public Color CorSituacaoDisciplina { get; private set; }

        public string DsSituacaoExame { get; private set; }

        public Color CorSituacaoExame { get; private set; }

        /// <summary>
        /// A null model throws NullReferenceException. SnLido and NrNaoLido are not copied and stay
        /// false and 0.
        /// </summary>
        public DisciplinaBoletimDTO(DisciplinaBoletimModel disciplinaBoletimModel)
        {
            DsDisciplina = disciplinaBoletimModel.DsDisciplina;
            DsTurma = disciplinaBoletimModel.DsTurma;
            SnDisciplinaForaTurmaMatricula = disciplinaBoletimModel.SnDisciplinaForaTurmaMatricula;
            VlNota = disciplinaBoletimModel.VlNota;
            VlMediaFinal = disciplinaBoletimModel.VlMediaFinal;
            DsSituacao = disciplinaBoletimModel.DsSituacao;
            CorSituacao = disciplinaBoletimModel.DsSituacaoCor.ToColor();
            DsSituacaoExame = disciplinaBoletimModel.DsSituacaoExame;
            CorSituacaoExame = disciplinaBoletimModel.DsSituacaoCorExame.ToColor();
            VlNotaMediaDisciplina = null;
            DsSituacaoDisciplina = null;
            CorSituacaoDisciplina = Color.Transparent;
            CdDisciplina = disciplinaBoletimModel.CdDisciplina;
            CdTurmaEtapa = disciplinaBoletimModel.CdTurmaEtapa;
        }

        public void MostrarVlNota()
        {
            VlNotaMediaDisciplina = VlNota;
        }

        public void MostrarVlMediaFinal()
        {
            VlNotaMediaDisciplina = VlMediaFinal;
        }

        public void MostrarSituacaoDaFicha()
        {
            DsSituacaoDisciplina = DsSituacao;
            CorSituacaoDisciplina = CorSituacao;
        }

        /// <summary>
        /// Updates text and color together, keeping both from the same source, exam or regular.
        /// </summary>
        public void MostrarSituacaoEmExame()
        {
            DsSituacaoDisciplina = DsSituacaoExame;
            CorSituacaoDisciplina = CorSituacaoExame;
        }
    }
}
