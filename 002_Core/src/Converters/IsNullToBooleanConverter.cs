using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>true when the content is missing (shows the "content unavailable" view); null and blank strings count as missing.</summary>
    public class IsNullToBooleanConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Vazio(value);
    }
}
