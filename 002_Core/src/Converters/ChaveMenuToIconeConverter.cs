/*
 * Maps a menu key string to a Font Awesome glyph for the menu. A single switch over the
 * MenuConstant strings picks the glyph. A null value, a non-string value or a key not listed gets
 * AngleRight. The switch compiles only while every MenuConstant used here is a const string, and
 * only while no two of those constants share a value, since C# rejects duplicate case labels.
 */
using System;
using System.Globalization;
using Core.Constants;
using Core.Fonts;

namespace Core.Converters
{
    /// <summary>
    /// A menu key (MenuConstant) → its glyph: the one its screen shows when empty (Boletim →
    /// BarChart, Aula → FileTextO, ...); screens without one get a fitting unused glyph.
    /// </summary>
    public class ChaveMenuToIconeConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The "as" cast turns a non-string value into null, which matches no case and falls
            // through to the default.
            switch (value as string)
            {
                case MenuConstant.Boletim: return FontAwesome.BarChart;
                case MenuConstant.Aula: return FontAwesome.FileTextO;
                case MenuConstant.Mensalidade: return FontAwesome.Barcode;
                case MenuConstant.Horario: return FontAwesome.ClockO;
                case MenuConstant.Recado: return FontAwesome.CommentsO;
                case MenuConstant.Noticia: return FontAwesome.Newspaper;
                case MenuConstant.Curso: return FontAwesome.Graduation;
                case MenuConstant.AvaliacaoInstitucional: return FontAwesome.Star;
                case MenuConstant.MaterialApoio: return FontAwesome.Download;
                case MenuConstant.Cantina: return FontAwesome.FaCutlery;
                case MenuConstant.Tarefa: return FontAwesome.FaBook;
                case MenuConstant.Rotina: return FontAwesome.ListUl;
                case MenuConstant.LinhaDoTempo: return FontAwesome.FaRss;
                case MenuConstant.Calendario: return FontAwesome.CalendarO;
                case MenuConstant.GaleriaFoto: return FontAwesome.FaPictureO;
                case MenuConstant.TerminalAcesso: return FontAwesome.FaTicket;
                case MenuConstant.ParecerDescritivo: return FontAwesome.FaFileText;
                case MenuConstant.MenuCustomizado: return FontAwesome.FaLink;
                case MenuConstant.Configuracao: return FontAwesome.Cog;
                case MenuConstant.Perfil: return FontAwesome.User;
                case MenuConstant.GerenciarPerfil: return FontAwesome.Users;
                // A key added to MenuConstant but not to this switch shows AngleRight until it
                // gets its own case.
                default: return FontAwesome.AngleRight;
            }
        }
    }
}
