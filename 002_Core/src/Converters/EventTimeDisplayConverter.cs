using System;
using System.Globalization;
using Core.Extensions;
using Core.Models;

namespace Core.Converters
{
    /// <summary>A calendar event → "Todo dia" or its start–end times.</summary>
    public class EventTimeDisplayConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is CalendarioModel calendario ? calendario.GetDisplayTime() : string.Empty;
    }
}
