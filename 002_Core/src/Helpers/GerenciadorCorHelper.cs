/*
 * Maps a theme name from TemaConstant to a default colour, written as six hexadecimal digits with
 * no leading '#', through a lazily created singleton. Null and every name not listed fall back to
 * _corPadrao.
 */
using Core.Constants;

namespace Core.Helpers
{
    public class GerenciadorCorHelper
    {
        private static GerenciadorCorHelper _instance;
        public static GerenciadorCorHelper Instance => _instance ?? (_instance = new GerenciadorCorHelper());

        /// <summary>
        /// This is the fallback colour; it equals the INDIGO entry, so INDIGO and unknown themes
        /// give the same result.
        /// </summary>
        private string _corPadrao = "3F51B5";

        private GerenciadorCorHelper()
        {
        }

        public string GetCorPadrao(string temaConstant)
        {
            // Null returns the fallback directly; the switch's default would give the same value.
            if (temaConstant == null)
                return _corPadrao;

            string corPadrao = null;
            // Case labels use exact, case-sensitive string equality, so a name differing from a
            // TemaConstant value only in letter case falls to the default.
            switch (temaConstant)
            {
                case TemaConstant.RED: corPadrao = "F44336"; break;
                case TemaConstant.RED_LANRATOR: corPadrao = "A13437"; break;
                case TemaConstant.PINK: corPadrao = "E91E63"; break;
                case TemaConstant.PURPLE: corPadrao = "9C27B0"; break;
                case TemaConstant.DEEP_PURPLE: corPadrao = "673AB7"; break;
                case TemaConstant.INDIGO: corPadrao = "3F51B5"; break;
                case TemaConstant.BLUE: corPadrao = "2196F3"; break;
                case TemaConstant.BLUE_WELRIFEN: corPadrao = "003070"; break;
                case TemaConstant.LIGHT_BLUE: corPadrao = "03A9F4"; break;
                case TemaConstant.CYAN: corPadrao = "00BCD4"; break;
                case TemaConstant.TEAL: corPadrao = "009688"; break;
                case TemaConstant.GREEN: corPadrao = "4CAF50"; break;
                case TemaConstant.LIGHT_GREEN: corPadrao = "8BC34A"; break;
                case TemaConstant.LIME: corPadrao = "CDDC39"; break;
                case TemaConstant.YELLOW: corPadrao = "FFEB3B"; break;
                case TemaConstant.AMBER: corPadrao = "FFC107"; break;
                case TemaConstant.ORANGE: corPadrao = "FF9800"; break;
                case TemaConstant.DEEP_ORANGE: corPadrao = "FF5722"; break;
                case TemaConstant.BROWN: corPadrao = "795548"; break;
                case TemaConstant.GREY: corPadrao = "9E9E9E"; break;
                case TemaConstant.BLUE_GREY: corPadrao = "607D8B"; break;
                case TemaConstant.BLACK: corPadrao = "000000"; break;
                case TemaConstant.BLUE_LORBETRA: corPadrao = "18355E"; break;

                // Any unrecognised theme gets the fallback, so the method never returns null.
                default:
                    corPadrao = _corPadrao;
                    break;
            }

            return corPadrao;
        }
    }
}
