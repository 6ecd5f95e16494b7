using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>true when there is content to show; null and blank strings count as missing.</summary>
    public class IsNullToBooleanInverterConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => !Vazio(value);
    }
}
