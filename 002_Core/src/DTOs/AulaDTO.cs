/*
 * Flat data holder for one discipline's attendance entry; nullable NrFalta keeps a missing count
 * distinct from zero.
 */
namespace Core.DTOs
{
    public class AulaDTO
    {
        public int CdDisciplina { get; set; }

        public string DsDisciplina { get; set; }

        public int? NrFalta { get; set; }

        public bool SnLido { get; set; }

        public int NrNaoLido { get; set; }

        public bool SnAulaLancada { get; set; }

        public string DsPercentualFrequencia { get; set; }
    }
}
