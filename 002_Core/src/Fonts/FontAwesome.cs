/*
 * Holds icon glyphs as one-character strings meant to be shown in a font that maps these code
 * points to icons. All members are static, so the empty constructor is not needed to reach them.
 * ConfiguracaoTipoFake uses Trash, Info and SignOut as menu icons.
 */
using System;
namespace Core.Fonts
{
    public class FontAwesome
    {

        public FontAwesome()
        {
        }


        /// <summary>
        /// The fields are public static and not readonly, so a reassignment anywhere changes the
        /// icon at every use.
        /// </summary>
        public static String ListUl = "\uF0CA";
        public static String Barcode = "\uF02A";
        public static String ClockO = "\uF017";
        public static String CalendarO = "\uF133";
        public static String CommentsO = "\uF0E6";
        public static String FileTextO = "\uF0F6";
        public static String User = "\uF007";
        public static String Plus = "\uF067";
        public static String SignOut = "\uF08B";
        public static String Camera = "\uF030";
        public static String Download = "\uF019";
        public static String BarChart = "\uF080";
        public static String Search = "\uF002";
        public static String Graduation = "\uF19D";
        public static String Newspaper = "\uF1EA";
        public static String Star = "\uF005";
        public static String AngleRight = "\uF105";
        public static String Cog = "\uF013";
        public static String Bell = "\uF0F3";
        /// <summary>
        /// Info and FaInfo hold the same code point, so either name draws the same glyph.
        /// </summary>
        public static String Info = "\uF129";
        public static String Users = "\uF0C0";
        public static String Filter = "\uF0B0";
        public static String Trash = "\uF1F8";
        public static String UserPlus = "\uF234";
            /// <summary>
            /// From here on the names carry an Fa prefix. This is only a naming difference within
            /// the same kind of value.
            /// </summary>
            public static String FaCheck = "\uF00C";
            public static String FaExternalLink = "\uF08E";
            public static String FaInfo = "\uF129";
            public static String FaChild = "\uF1AE";
            public static String FaPictureO = "\uF03E";
            public static String FaTicket = "\uF145";
            public static String FaExclamation = "\uF12A";
            public static String FaFileText = "\uF15C";
            public static String FaExclamationCircle = "\uF06A";
            public static String FaPaperclip = "\uF0C6";
            public static String FaTimes = "\uF00D";
            public static String FaCutlery = "\uF0F5";
            public static String FaSliders = "\uF1DE";
            public static String FaRss = "\uF09E";
            public static String FaBook = "\uF02D";
            public static String FaCalendar = "\uF073";
            public static String FaLink = "\uF0C1";
            public static String FaChevronLeft = "\uF053";
            public static String FaChevronRight = "\uF054";
            /// <summary>
            /// The last glyph string. New icons are added as further static fields in the same
            /// form.
            /// </summary>
            public static String FaRefresh = "\uF021";
 
    }

 

}
