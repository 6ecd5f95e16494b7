using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>A collection's Count → true when it has items.</summary>
    public class CountToBooleanConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is int quantidade && quantidade > 0;
    }
}
