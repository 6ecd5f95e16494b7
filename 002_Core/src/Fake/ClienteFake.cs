/*
 * Looks clients up by code in a static list that is shared by all instances and assigned outside
 * this class; Sincronizar does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;

namespace Core.Fake
{
    public class ClienteFake : IClienteRepository
    {
        /// <summary>
        /// Static and unassigned here. LINQ's Where throws ArgumentNullException if lookups run
        /// before this is set.
        /// </summary>
        public static IList<ClienteModel> Clientes;

        public ClienteFake()
        {
        }

        public ClienteModel GetPadrao()
        {
            // Code 1 is the default client. Null is returned when no client has that code.
            return Clientes.Where(c => c.CdCliente == 1).FirstOrDefault();
        }

        public ClienteModel CarregarPorId(int id) => Clientes.Where(c => c.CdCliente == id).FirstOrDefault();

        /// <summary>
        /// Completes at once and ignores the list it is given.
        /// </summary>
        public System.Threading.Tasks.Task Sincronizar(IList<Cliente> clientes) => System.Threading.Tasks.Task.CompletedTask;
    }
}
