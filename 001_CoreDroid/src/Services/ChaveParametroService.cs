using Core.Interfaces;

namespace Core.Droid.Services
{
    /// <summary>
    /// Returns the keys for reading Android version settings, not the versions themselves.
    /// </summary>
    public class ChaveParametroService : IChaveParametro
    {
        public string GetUltimaVersao()
        {
            return "ULTIMA_VERSAO_ANDROID";
        }

        public string GetVersaoMinima()
        {
            return "VERSAO_MINIMA_ANDROID";
        }
    }
}
