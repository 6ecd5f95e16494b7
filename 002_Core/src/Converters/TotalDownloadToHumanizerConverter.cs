using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>Bytes downloaded / total of a file (long) → "1,5 MB".</summary>
    public class TotalDownloadToHumanizerConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is long || value is int ? Tamanho(System.Convert.ToInt64(value)) : string.Empty;
    }
}
