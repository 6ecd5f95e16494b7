/*
 * HorarioModel list headed by a weekday text; items are copied in once, and a null list throws.
 */
using System.Collections.Generic;
using Core.Models;

namespace Core.DTOs
{
    public class GrupoHorarioDTO : List<HorarioModel>
    {
        public string DsDiaSemana { get; set; }

        public GrupoHorarioDTO(string dsDiaSemana, IList<HorarioModel> horarios)
        {
            DsDiaSemana = dsDiaSemana;
            AddRange(horarios);
        }
    }
}
