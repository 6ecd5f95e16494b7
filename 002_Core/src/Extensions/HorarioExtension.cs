/*
 * Groups schedule entries by weekday description, in the order each weekday first appears, and
 * wraps each group in a DTO carrying that description and its entries.
 */
using Core.DTOs;
using Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace Core.Extensions
{
    public static class HorarioExtension
    {
        public static IList<GrupoHorarioDTO> AgruparPorDiaSemana(this IList<HorarioModel> horarios)
        {
            return horarios
                .GroupBy(h => h.DsDiaSemana)
                .Select(grupo => new GrupoHorarioDTO(
                    dsDiaSemana: grupo.Key,
                    horarios: grupo.ToList()
                ))
                .ToList();
        }
    }
}
