using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>An event's start → its day of the month ("7").</summary>
    public class EventDayNumberDisplayConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is DateTimeOffset data ? data.Day.ToString(CultureInfo.CurrentCulture) : string.Empty;
    }
}
