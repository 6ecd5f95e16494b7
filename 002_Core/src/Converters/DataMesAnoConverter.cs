using System;
using System.Globalization;
using Core.Extensions;

namespace Core.Converters
{
    /// <summary>DateTimeOffset → month name, with the year when it is not the current one.</summary>
    public class DataMesAnoConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is DateTimeOffset data ? data.ToMesAno() : string.Empty;
    }
}
