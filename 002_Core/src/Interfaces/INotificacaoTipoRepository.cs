using Core.Models;
using System.Collections.Generic;

namespace Core.Interfaces
{
    /// <summary>
    /// Kinds of notification a user can switch on or off.
    /// </summary>
    public interface INotificacaoTipoRepository
    {
        IList<NotificacaoTipoModel> CarregaDados();
    }
}
