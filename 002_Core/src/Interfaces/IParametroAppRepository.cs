/*
 * Contract for reading app parameters by key and client app, checking the app version, and storing
 * parameters received from the API.
 */
using Core.DTOs.Api;
using Core.Enums;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IParametroAppRepository
    {
        ParametroModel CarregarPorChave(string dsChave, string dsClienteApp);

        VersaoAppEnum VerificarVersaoApp();
        
        Task Sincronizar(IList<ParametroApp> parametros);
    }
}
