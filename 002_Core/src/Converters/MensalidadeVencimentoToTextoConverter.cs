using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>The instalment's due date → "Vencimento em 10/03/2024" (short date of the culture).</summary>
    public class MensalidadeVencimentoToTextoConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is DateTimeOffset data ? "Vencimento em " + data.ToString("d", CultureInfo.CurrentCulture) : string.Empty;
    }
}
