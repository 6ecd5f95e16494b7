using Core.DTOs.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Menus the school adds for a class.
    /// </summary>
    public interface IMenuCustomizadoRepository
    {
        Task Sincronizar(IList<MenuCustomizado> menus);
    }
}
