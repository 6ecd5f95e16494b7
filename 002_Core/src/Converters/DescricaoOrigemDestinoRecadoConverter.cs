using System;
using System.Globalization;
using System.Linq;
using Core.Models;

namespace Core.Converters
{
    /// <summary>
    /// A conversation → its category and roles, "Secretaria - Professor para Aluno"; the roles come
    /// from the conversation, else from its origin/destination pair.
    /// </summary>
    public class DescricaoOrigemDestinoRecadoConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is RecadoChatModel recado))
                return string.Empty;

            var origemDestino = recado.ObjRecadoOrigemDestino;
            var origem = Papel(recado.DsPapelOrigem ?? origemDestino?.DsPapelOrigem);
            var destino = Papel(recado.DsPapelDestino ?? origemDestino?.DsPapelDestino);
            var papeis = origem.Length > 0 && destino.Length > 0 ? $"{origem} para {destino}" : origem + destino;

            return string.Join(" - ", new[] { UmaLinha(origemDestino?.ObjRecadoCategoria?.DsCategoria), papeis }.Where(parte => parte.Length > 0));
        }

        /// <summary>"ALUNO" → "Aluno", "RESPONSAVEL_FINANCEIRO" → "Responsavel financeiro".</summary>
        static string Papel(string papel)
        {
            var texto = UmaLinha(papel?.Replace('_', ' ')).ToLowerInvariant();
            return texto.Length > 0 ? char.ToUpperInvariant(texto[0]) + texto.Substring(1) : texto;
        }
    }
}
