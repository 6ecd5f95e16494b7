/*
 * Opens the app's store page through Launcher.OpenAsync. When the platform cannot open it, the
 * error is tracked and the user sees a message asking them to get the update from the store by
 * hand. The message is awaited, so Abrir completes only after Mensagem does.
 */
using System;
using System.Threading.Tasks;
using Core.Interfaces;
using Core.Plugins;
using Xamarin.Essentials;

namespace Core.Services
{
    public class LojaAppService : ILojaApp
    {
        readonly IMessageRepository _message;

        public LojaAppService(IMessageRepository message)
        {
            _message = message;
        }

        public async Task Abrir()
        {
            if (string.IsNullOrEmpty("https://play.google.com/store/apps/details?id=com.talvaren.app")) { return; }

            try
            {
                await Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.talvaren.app"));
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                await _message.Mensagem("Não foi possível abrir a loja de aplicativos", "Talvez você não tenha um aplicativo padrão para executar essa operação. Acesse a loja de aplicativos e baixe manualmente a atualização.", "Ok, entendi");
            }
        }
    }
}
