/*
 * Exposes device identity and hardware details through a lazily created single instance, reading
 * model, version, platform and idiom from Xamarin.Essentials and the id from a service resolved
 * from the app container.
 */
using Autofac;
using Core.Interfaces;
using Xamarin.Essentials;

namespace Core.Plugins
{
    public class DeviceInfoPlugin
    {
        private static DeviceInfoPlugin _instance;
        private readonly IDeviceInfoId _deviceInfoIdService;


        public static DeviceInfoPlugin Instance => _instance ?? (_instance = new DeviceInfoPlugin());

        private DeviceInfoPlugin()
        {
            // Runs on first access to Instance, so App.Container must already be built and have
            // IDeviceInfoId registered by then.
            _deviceInfoIdService = App.Container.BeginLifetimeScope().Resolve<IDeviceInfoId>();
        }

        public string GetId()
        {            
            return _deviceInfoIdService.GetId();
        }

        public string GetModelo()
        {
            return DeviceInfo.Model;
        }

        public string GetVersao()
        {
            return DeviceInfo.VersionString;
        }

        public string GetPlataforma()
        {
            return DeviceInfo.Platform.ToString();
        }

        public string GetTipoDispositivo()
        {
            return DeviceInfo.Idiom.ToString();
        }
    }
}
