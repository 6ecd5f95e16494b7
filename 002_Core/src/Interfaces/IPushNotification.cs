/*
 * Gets a push token and asks for notification permission.
 */
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IPushNotification
    {
        Task<string> GetTokenAsync();

        Task<bool> SolicitarPermissao();
    }
}
