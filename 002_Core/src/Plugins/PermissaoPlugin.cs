/*
 * Wraps Xamarin.Essentials permissions: the shared StorageWrite and Camera instances go to
 * Solicitar, which shows the system prompt, or to Verificar, which answers true only for Granted.
 */
using Core.Interfaces;
using System;
using System.Threading.Tasks;
using static Xamarin.Essentials.Permissions;

namespace Core.Plugins
{
    public class PermissaoPlugin : IPermissao
    {
        public static BasePermission STORAGE = new StorageWrite();
        public static BasePermission CAMERA = new Camera();

        public async Task Solicitar<TPermissao>(TPermissao permissao) where TPermissao : BasePermission
        {
            // The status returned by the prompt is not passed back; Verificar reads it.
            await permissao.RequestAsync();
        }

        public async Task<bool> Verificar<TPermissao>(TPermissao permissao) where TPermissao : BasePermission
        {
            var status = await permissao.CheckStatusAsync();
            if(status == Xamarin.Essentials.PermissionStatus.Granted)
            {
                return true;
            }

            return false;
        }
    }
}
