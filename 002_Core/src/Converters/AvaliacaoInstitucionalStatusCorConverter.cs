using System;
using System.Globalization;
using Xamarin.Forms;

namespace Core.Converters
{
    /// <summary>
    /// A survey's NrStatus → the bar's colour: 2 (answered, AvaliacaoInstitucionalDetalheViewModel)
    /// → CorPresenca; any other status → CorParcial; none → transparent.
    /// </summary>
    public class AvaliacaoInstitucionalStatusCorConverter : ConverterBase
    {
        public const int StatusRespondida = 2;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int status))
                return Color.Transparent;

            return status == StatusRespondida ? Cor("CorPresenca", Color.FromHex("#00B857")) : Cor("CorParcial", Color.FromHex("#B8A718"));
        }
    }
}
