using Core.Models;
using System.Collections.Generic;

namespace Core.Interfaces
{
    /// <summary>
    /// School calendar events.
    /// </summary>
    public interface ICalendarioRepository
    {
        IList<CalendarioModel> CarregaDados();
    }
}
