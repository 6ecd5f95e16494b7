using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>
    /// A grade (double?) → text with the school's number of decimals, the resource
    /// "ParamCasasDecimaisNotas": an x:Int16 in App.xaml, or the parameter's string once the
    /// school's parameters replace it (2 when missing or unreadable). No grade → no text.
    /// </summary>
    public class ParamCasasDecimaisNotasConverter : ConverterBase
    {
        public const int CasasDecimaisPadrao = 2;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IConvertible numero) || value is string || !double.IsFinite(numero.ToDouble(CultureInfo.InvariantCulture)))
                return string.Empty;

            // Rounded half away from zero in decimal (7.25 → 7.3 with one place, 2.675 → 2.68).
            var casas = CasasDecimais();
            return Math.Round(numero.ToDecimal(CultureInfo.InvariantCulture), casas, MidpointRounding.AwayFromZero).ToString("F" + casas, CultureInfo.CurrentCulture);
        }

        public static int CasasDecimais()
        {
            var recurso = Recurso("ParamCasasDecimaisNotas");
            var casas = recurso is string texto
                ? (int.TryParse(texto.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var lido) ? lido : CasasDecimaisPadrao)
                : recurso is IConvertible numero ? numero.ToInt32(CultureInfo.InvariantCulture) : CasasDecimaisPadrao;
            return Math.Max(0, Math.Min(casas, 10));
        }
    }
}
