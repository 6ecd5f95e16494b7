using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>true when the value is there to show; null and blank strings count as missing.</summary>
    public class NullToBooleanInverterConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => !Vazio(value);
    }
}
