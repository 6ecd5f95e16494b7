using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>The selected profile (SnSelecionado) → "Perfil padrão"; otherwise no text.</summary>
    public class PerfilPadraoBooleanToTextoConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is bool selecionado && selecionado ? "Perfil padrão" : string.Empty;
    }
}
