using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Timeline entries, newest first, read a page at a time and only for the menus the profile
    /// can open.
    /// </summary>
    public interface ILinhaTempoRepository
    {
        /// <summary>
        /// Visitor: the school's entries that belong to no person. Pages start at 1.
        /// </summary>
        IList<LinhaTempoModel> CarregarDados(IList<int> codigosMenus, int cdCliente, int nrQtdItens, int nrPagina);

        /// <summary>
        /// A person's entries, with the school's general ones. Pages start at 1.
        /// </summary>
        IList<LinhaTempoModel> CarregarDados(IList<int> codigosMenus, int cdCliente, int cdResponsavel, int cdPessoa, int nrQtdItens, int nrPagina);

        void MarcarLido(int cdLinhaTempo);

        Task Sincronizar(IList<LinhaTempo> linhaTempo);
    }
}
