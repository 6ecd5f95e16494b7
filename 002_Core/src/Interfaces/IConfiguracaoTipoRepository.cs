using Core.Models;
using System.Collections.Generic;

namespace Core.Interfaces
{
    /// <summary>
    /// Entries of the settings screen.
    /// </summary>
    public interface IConfiguracaoTipoRepository
    {
        IList<ConfiguracaoTipoModel> CarregaDados();
    }
}
