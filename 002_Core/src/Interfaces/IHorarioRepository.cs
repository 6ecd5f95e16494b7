using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Class timetable of a person per school period.
    /// </summary>
    public interface IHorarioRepository
    {
        IList<HorarioModel> CarregarHorarios(int cdPessoa, string dsAnosemestre);

        HorarioModel CarregarPorId(int cdPessoa, string dsAnosemestre, int cdHorario);

        Task Sincronizar(IList<Horario> horarios);
    }
}
