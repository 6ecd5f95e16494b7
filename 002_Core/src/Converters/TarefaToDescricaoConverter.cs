using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>A homework's text (MeTarefa) → the same text on one line, for the 2-line summary.</summary>
    public class TarefaToDescricaoConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => UmaLinha(value as string);
    }
}
