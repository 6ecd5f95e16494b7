using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>A collection's Count → true when it is empty (shows the "no results" view).</summary>
    public class CountToBooleanInverterConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => !(value is int quantidade && quantidade > 0);
    }
}
