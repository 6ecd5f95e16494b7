using Core.DTOs;
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Side menu entries of a profile, grouped as shown.
    /// </summary>
    public interface IMenuRepository
    {
        IList<int> CarregarCodigosMenusApp(PerfilModel perfilModel);

        IList<MenuGrupoDTO> CarregarMenusApp(PerfilModel perfilModel);

        IList<MenuGrupoDTO> CarregarMenusConfig();

        Task Sincronizar(IList<Menu> menus);
    }
}
