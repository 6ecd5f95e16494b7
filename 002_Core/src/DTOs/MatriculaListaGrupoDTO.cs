/*
 * MatriculaDTO list keyed by AnoSemestre; the sequence is enumerated once, at construction.
 */
using System.Collections.Generic;

namespace Core.DTOs
{
	public class MatriculaListaGrupoDTO : List<MatriculaDTO>
	{
		public string AnoSemestre { get; set; }

		public MatriculaListaGrupoDTO(string anoSemestre, IEnumerable<MatriculaDTO> matriculas)
		{
			AnoSemestre = anoSemestre;
			AddRange(matriculas);
		}
	}
}
