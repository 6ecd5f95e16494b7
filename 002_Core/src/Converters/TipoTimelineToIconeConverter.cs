/*
 * Picks the glyph a timeline entry shows from its notification rule code. Convert reads the bound
 * value, turns it into RegraNotificacaoEnum and switches on it. Related rules are stacked on one
 * case so that they share a glyph, and every rule without a case gets the bell.
 */
using System;
using System.Globalization;
using Core.Enums;
using Core.Fonts;

namespace Core.Converters
{
    /// <summary>
    /// A timeline entry's rule (CdRegraNotificacao, RegraNotificacaoEnum) → the glyph of the screen
    /// it opens, as its menu shows it; unknown rules → a bell.
    /// </summary>
    public class TipoTimelineToIconeConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a boxed int, null included, is switched as 0. The cast does not
            // check that the int names a member, so an int with no case below falls to the
            // default.
            switch (value is int regra ? (RegraNotificacaoEnum)regra : 0)
            {
                // The three instalment rules (paid, overdue, available) share the barcode glyph,
                // just as presence and absence share the document glyph below.
                case RegraNotificacaoEnum.MensalidadePaga:
                case RegraNotificacaoEnum.MensalidadeVencida:
                case RegraNotificacaoEnum.MensalidadeDisponivel: return FontAwesome.Barcode;
                case RegraNotificacaoEnum.AulaPresenca:
                case RegraNotificacaoEnum.AulaFalta: return FontAwesome.FileTextO;
                case RegraNotificacaoEnum.BoletimNota:
                case RegraNotificacaoEnum.BoletimResultadoFinal:
                case RegraNotificacaoEnum.BoletimMedia: return FontAwesome.BarChart;
                case RegraNotificacaoEnum.MaterialApoio: return FontAwesome.Download;
                case RegraNotificacaoEnum.Noticia: return FontAwesome.Newspaper;
                case RegraNotificacaoEnum.Recado: return FontAwesome.CommentsO;
                case RegraNotificacaoEnum.NovoAnosemestre: return FontAwesome.Graduation;
                case RegraNotificacaoEnum.BoasVindas: return FontAwesome.FaChild;
                case RegraNotificacaoEnum.AvaliacaoInstitucional: return FontAwesome.Star;
                case RegraNotificacaoEnum.Rotina: return FontAwesome.ListUl;
                case RegraNotificacaoEnum.Tarefa: return FontAwesome.FaBook;
                case RegraNotificacaoEnum.MenuCustomizado: return FontAwesome.FaLink;
                default: return FontAwesome.Bell;
            }
        }
    }
}
