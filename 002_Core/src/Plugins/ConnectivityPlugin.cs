/*
 * Reports, through a lazily created single instance, whether the device currently has network
 * access.
 */
using Xamarin.Essentials;

namespace Core.Plugins
{
    public class ConnectivityPlugin
    {
        static ConnectivityPlugin _instance;
        public static ConnectivityPlugin Instance => _instance ?? (_instance = new ConnectivityPlugin());

        private ConnectivityPlugin() {  }

        public bool VerificarConexao()
        {
            var conexao = Connectivity.NetworkAccess;

            // Local access counts as connected too; any other level, such as None or Unknown,
            // yields false.
            if (conexao == NetworkAccess.Internet || conexao == NetworkAccess.Local)
            {
                return true;
            }

            return false;
        }
    }
}
