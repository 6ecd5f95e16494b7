using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>An image link → true when it is an absolute http(s) URL.</summary>
    public class ImageLinkValidToBooleanConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Uri.TryCreate((value as string)?.Trim(), UriKind.Absolute, out var uri)
               && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }
}
