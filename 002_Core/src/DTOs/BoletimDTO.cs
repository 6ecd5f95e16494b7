/*
 * Flat data holder for one discipline's grade entry; nullable VlNota and VlMediaFinal keep an
 * absent grade distinct from 0.0.
 */
namespace Core.DTOs
{
    public class BoletimDTO
    {
        public int CdDisciplina { get; set; }

        public string DsDisciplina { get; set; }

        public double? VlNota { get; set; }

        public double? VlMediaFinal { get; set; }

        public string DsSituacaoMatricula { get; set; }

        public string DsSituacaoCor { get; set; }

        public bool SnSituacaoMatricula { get; set; }

        public bool SnLido { get; set; }

        public int NrNaoLido { get; set; }
    }
}
