using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>The selected enrolment (SnSelecionado) → "Curso padrão"; otherwise no text.</summary>
    public class MatriculaPadraoBooleanToTextoConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is bool selecionado && selecionado ? "Curso padrão" : string.Empty;
    }
}
