/*
 * Flat data holder for one enrollment entry; SnSelecionado is a settable flag with no change
 * notification.
 */
namespace Core.DTOs
{
	public class MatriculaDTO
	{
		public int CdMatricula { get; set; }

		public string DsCurso { get; set; }

		public string DsTurma { get; set; }

		public string DsAnosemestre { get; set; }

		public bool SnLido { get; set; }

		public int NrNaoLido { get; set; }

        public bool SnSelecionado { get; set; }
    }
}
