using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>true when the value is not loaded yet (shows the button that loads it); null and blank strings count as missing.</summary>
    public class NullToBooleanConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Vazio(value);
    }
}
