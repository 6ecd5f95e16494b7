using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>
    /// A survey's NrStatus (int?) → true when the server gave it a status, which shows the status
    /// bar and its text (DsStatus); no status → hidden.
    /// </summary>
    public class AvaliacaoInstitucionalSnRespondidaConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is int;
    }
}
