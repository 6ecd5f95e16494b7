/*
 * Keeps a process-wide singleton that works out a list of Cliente entries from a default client
 * code and exposes that list. The work happens once: the constructor sets the fields and then runs
 * AnalisarCodigos. AnalisarCodigos takes the generic, multi-code or single-code path. Callers then
 * read the result through CarregarClientes or CarregarCodigoClienteUnico.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Helpers
{
    public class CodigoClienteHelper
    {
        /// <summary>
        /// This is stored as one entry in _clientesComVariosCodigos, so only the exact string
        /// "85,86" matches, not "85" alone.
        /// </summary>
        private const string CODIGOS_LANRATOR = "85,86";

        private static CodigoClienteHelper _instance;
        public static CodigoClienteHelper Instance => _instance ?? (_instance = new CodigoClienteHelper());

        private CodigoClienteHelper()
        {
            // With the code left null, AnalisarCodigos below takes the generic path and the list
            // stays empty.
            _cdClientePadrao = null;
            _clientesComVariosCodigos = new List<string> { CODIGOS_LANRATOR };
            _listaClientes = new List<Cliente>();

            AnalisarCodigos();
        }

        private string _cdClientePadrao;
        private IList<string> _clientesComVariosCodigos;
        private IList<Cliente> _listaClientes;

        private void AnalisarCodigos()
        {
            if (IsClienteGenerico()) { return; }

            if (IsClienteComVariosCodigos())
            {
                CriarDicionarioDoClienteComVariosCodigos();
            }
            else
            {
                CriarDicionarioDoClienteUnico();
            }
        }

        public bool IsClienteGenerico()
        {
            return string.IsNullOrEmpty(_cdClientePadrao);
        }

        public bool IsClienteComVariosCodigos()
        {
            if (IsClienteGenerico())
                return false;

            return _clientesComVariosCodigos.Contains(_cdClientePadrao);
        }

        private void CriarDicionarioDoClienteComVariosCodigos()
        {
            // Any other multi-code value adds nothing and leaves the list empty.
            if (_cdClientePadrao == CODIGOS_LANRATOR)
            {
                _listaClientes.Add(new Cliente { Codigo = 85, Nome = "Pós Graduação" });
                _listaClientes.Add(new Cliente { Codigo = 86, Nome = "Graduação" });
                return;
            }
        }

        private void CriarDicionarioDoClienteUnico()
        {
            // A code such as "42" yields one Cliente with Codigo 42 and an empty Nome; a
            // non-numeric code makes Convert.ToInt32 throw.
            var codCliente = Convert.ToInt32(_cdClientePadrao);
            _listaClientes.Add(new Cliente { Codigo = codCliente, Nome = string.Empty });
        }

        public IList<Cliente> CarregarClientes()
        {
            // Returns the shared list itself, so a caller's changes are seen by every later
            // caller.
            return _listaClientes;
        }

        public int? CarregarCodigoClienteUnico()
        {
            // An empty list, as on the generic path, gives null rather than a code.
            if (_listaClientes.Count == 0)
                return null;

            var cliente = _listaClientes.FirstOrDefault();
            if (cliente == null)
                return null;

            return cliente.Codigo;
        }
    }
}
