/*
 * Theme name keys, each a const whose value is its own member name in upper case with underscores.
 */
namespace Core.Constants
{
    public class TemaConstant
    {
        /// <summary>
        /// Members from RED through BLACK are plain colour names; a new entry should keep its value
        /// equal to its member name so lookups by name stay consistent.
        /// </summary>
        public const string RED = "RED";
        public const string PINK = "PINK";
        public const string PURPLE = "PURPLE";
        public const string DEEP_PURPLE = "DEEP_PURPLE";
        public const string INDIGO = "INDIGO";
        public const string BLUE = "BLUE";
        public const string LIGHT_BLUE = "LIGHT_BLUE";
        public const string CYAN = "CYAN";
        public const string TEAL = "TEAL";
        public const string GREEN = "GREEN";
        public const string LIGHT_GREEN = "LIGHT_GREEN";
        public const string LIME = "LIME";
        public const string YELLOW = "YELLOW";
        public const string AMBER = "AMBER";
        public const string ORANGE = "ORANGE";
        public const string DEEP_ORANGE = "DEEP_ORANGE";
        public const string BROWN = "BROWN";
        public const string GREY = "GREY";
        public const string BLUE_GREY = "BLUE_GREY";
        public const string BLACK = "BLACK";
        /// <summary>
        /// The last three add a suffix to a base colour name but keep the same form, with the value
        /// equal to the member name.
        /// </summary>
        public const string RED_LANRATOR = "RED_LANRATOR";
        public const string BLUE_WELRIFEN = "BLUE_WELRIFEN";
        public const string BLUE_LORBETRA = "BLUE_LORBETRA";
    }
}
