/*
 * Returns the Android entries of ParametroConstant for the latest and minimum app version, so
 * shared code needs no platform checks.
 */
using Core.Constants;
using Core.Interfaces;

namespace Core.Droid.Services
{
    public class ChaveParametroService : IChaveParametro
    {
        public string GetUltimaVersao()
        {
            return ParametroConstant.UltimaVersaoAndroid;
        }

        public string GetVersaoMinima()
        {
            return ParametroConstant.VersaoMinimaAndroid;
        }
    }
}
