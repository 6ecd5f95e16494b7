using System;
using System.Globalization;
using System.Linq;
using Core.Models;

namespace Core.Converters
{
    /// <summary>
    /// A routine entry → one line for the list: its activity and details ("Lanche - Comeu tudo");
    /// without them, course, class and teacher.
    /// </summary>
    public class RotinaToDescricaoConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is RotinaModel rotina))
                return string.Empty;

            var descricao = Juntar(rotina.MeDescricaoAtividadeOpcao, rotina.MeDescricaoDetalhe);
            return descricao.Length > 0 ? descricao : Juntar(rotina.DsCurso, rotina.DsTurma, rotina.DsProfessor);
        }

        static string Juntar(params string[] partes)
            => string.Join(" - ", partes.Select(UmaLinha).Where(parte => parte.Length > 0));
    }
}
