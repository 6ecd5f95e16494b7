using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// A label showing one Font Awesome 4 glyph (Core.Fonts.FontAwesome). The font is set here, so
    /// a glyph that arrives later through a binding is drawn with it too (the Android asset; the
    /// Droid label renderer also applies it to single-glyph text).
    /// </summary>
    public class IconFontAwesome : Xamarin.Forms.Label
    {
        public IconFontAwesome()
        {
            FontFamily = "fontawesome.ttf#FontAwesome";
        }
    }
}
