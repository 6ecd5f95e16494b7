using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;

namespace Core.Interfaces
{
    /// <summary>
    /// The school's parameters (colours, texts) applied to the app's resources.
    /// </summary>
    public interface IAppResourceDictionary
    {
        void UpdateAll(ClienteModel clienteModel, IList<ParametroCliente> parametrosCliente);

        void SetAll(IList<ParametroClienteModel> parametrosCliente);
    }
}
