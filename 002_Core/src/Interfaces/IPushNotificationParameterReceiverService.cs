/*
 * Takes a push notification's string key-value parameters and redirects based on them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IPushNotificationParameterReceiverService
    {
        Task ReceiveAndRedirectAsync(Dictionary<string, string> parameters);
    }
}
