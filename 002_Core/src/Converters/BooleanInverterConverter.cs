using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>bool → its negation (a non-bool counts as false, so gives true).</summary>
    public class BooleanInverterConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => !(value is bool valor && valor);

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value, targetType, parameter, culture);
    }
}
