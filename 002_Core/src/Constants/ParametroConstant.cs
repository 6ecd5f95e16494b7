/*
 * Keys for four version parameters, a latest and a minimum value for each of Android and iOS,
 * written as upper-case underscore strings.
 */
namespace Core.Constants
{
    public class ParametroConstant
    {
        public const string UltimaVersaoAndroid = "ULTIMA_VERSAO_ANDROID";
        public const string UltimaVersaoiOS = "ULTIMA_VERSAO_IOS";
        public const string VersaoMinimaAndroid = "VERSAO_MINIMA_ANDROID";
        public const string VersaoMinimaiOS = "VERSAO_MINIMA_IOS";
    }
}
