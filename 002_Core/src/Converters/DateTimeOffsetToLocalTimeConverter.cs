using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>
    /// DateTimeOffset (or DateTime) → the same instant in the device's time zone; the binding's
    /// StringFormat ("{0:d}", "{0:g}") formats it afterwards.
    /// </summary>
    public class DateTimeOffsetToLocalTimeConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case DateTimeOffset data: return data.ToLocalTime();
                case DateTime data: return data.ToLocalTime();
                default: return value;
            }
        }
    }
}
