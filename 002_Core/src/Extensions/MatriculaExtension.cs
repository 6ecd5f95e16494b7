/*
 * Groups enrollment DTOs by their year-semester text, in first-appearance order. ToList runs the
 * grouping at once, so later changes to the source do not alter the result.
 */
using Core.DTOs;
using System.Collections.Generic;
using System.Linq;

namespace Core.Extensions
{
    public static class MatriculaExtension
    {
        public static IEnumerable<MatriculaListaGrupoDTO> AgruparPorAnoSemestre(this IEnumerable<MatriculaDTO> matriculas)
        {
            return matriculas
                .GroupBy(m => m.DsAnosemestre)
                .Select(grupo => new MatriculaListaGrupoDTO(
                    anoSemestre: grupo.Key,
                    matriculas: grupo.ToList()
                ))
                .ToList();
        }
    }
}
