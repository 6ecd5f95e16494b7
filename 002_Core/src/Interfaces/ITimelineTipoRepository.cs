/*
 * Read-only source of notification type models, with no sync method.
 */
using Core.Models;
using System.Collections.Generic;

namespace Core.Interfaces
{
    public interface ITimelineTipoRepository
    {
        IList<NotificacaoTipoModel> CarregaDados();
    }
}
