/*
 * Flat data holder for a discipline's material count, with SnLido and NrNaoLido flags.
 */
namespace Core.DTOs
{
    public class MaterialApoioDTO
    {
        public int CdDisciplina { get; set; }

        public string DsDisciplina { get; set; }

        public int NrQtdMateriais { get; set; }

        public bool SnLido { get; set; }

        public int NrNaoLido { get; set; }
    }
}
