using System;
using System.Globalization;
using Core.Extensions;
using Xamarin.Forms;

namespace Core.Converters
{
    /// <summary>
    /// An event's hex colour → that colour darkened to at most 40% luminosity, so the day number
    /// reads on the white list; no or bad colour → the label's default colour.
    /// </summary>
    public class ColorLuminosityConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var cor = (value as string).ToColor();
            return cor == Color.Transparent ? Color.Default : cor.WithLuminosity(Math.Min(cor.Luminosity, 0.4));
        }
    }
}
