using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>
    /// An attachment's size (RecadoMensagemModel.NrTamanhoAnexo, a file size in bytes despite the
    /// class name) → "1,5 MB"; no size → no text.
    /// </summary>
    public class BitsToHumanizeConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is int bytes ? Tamanho(bytes) : string.Empty;
    }
}
