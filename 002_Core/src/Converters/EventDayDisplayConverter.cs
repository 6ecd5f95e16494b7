using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>An event's date → the short weekday of the culture ("seg", "Mon").</summary>
    public class EventDayDisplayConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is DateTimeOffset data ? data.ToString("ddd", CultureInfo.CurrentCulture) : string.Empty;
    }
}
