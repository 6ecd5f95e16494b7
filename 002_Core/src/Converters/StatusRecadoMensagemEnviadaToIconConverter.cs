using System;
using System.Globalization;
using Core.Fonts;
using Core.Models;

namespace Core.Converters
{
    /// <summary>
    /// A sent message's NrStatus → glyph: 1 (RecadoEnum.Status.Inclusao, still waiting to be sent)
    /// → a clock; any other (2, synced) → a check.
    /// </summary>
    public class StatusRecadoMensagemEnviadaToIconConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is int status && status == (int)RecadoEnum.Status.Inclusao ? FontAwesome.ClockO : FontAwesome.FaCheck;
    }
}
