/*
 * Checks and requests Xamarin.Essentials runtime permissions, generic over any BasePermission
 * subtype.
 */
using System.Threading.Tasks;
using static Xamarin.Essentials.Permissions;

namespace Core.Interfaces
{
    public interface IPermissao
    {
        Task<bool> Verificar<TPermissao>(TPermissao permissao) where TPermissao : BasePermission;
        Task Solicitar<TPermissao>(TPermissao permissao) where TPermissao : BasePermission;
    }
}
