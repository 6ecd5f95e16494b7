using System;
using System.Globalization;
using Core.Extensions;

namespace Core.Converters
{
    /// <summary>DateTimeOffset → the timeline label (time today, "Ontem", weekday, date).</summary>
    public class DataTimelineConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is DateTimeOffset data ? data.ToTimeline() : string.Empty;
    }
}
