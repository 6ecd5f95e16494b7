using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>string → true when it has text (not null, empty or blank).</summary>
    public class StringIsNullInverterConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => !string.IsNullOrWhiteSpace(value?.ToString());
    }
}
