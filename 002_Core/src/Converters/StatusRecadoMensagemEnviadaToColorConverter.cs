using System;
using System.Globalization;
using Core.Models;
using Xamarin.Forms;

namespace Core.Converters
{
    /// <summary>
    /// A sent message's NrStatus → the status glyph's colour: pending (1) → CorTextoSecundario
    /// (gray); sent → CorPrincipal (the school's colour).
    /// </summary>
    public class StatusRecadoMensagemEnviadaToColorConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is int status && status == (int)RecadoEnum.Status.Inclusao
                ? Cor("CorTextoSecundario", Color.Gray)
                : Cor("CorPrincipal", Color.FromHex("#3F51B5"));
    }
}
