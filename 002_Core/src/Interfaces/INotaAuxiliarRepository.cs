using Core.Models;
using System.Collections.Generic;

namespace Core.Interfaces
{
    /// <summary>
    /// Auxiliary grades of the report card.
    /// </summary>
    public interface INotaAuxiliarRepository
    {
        IList<NotaAuxiliarModel> CarregaDados();
    }
}
