/*
 * Declares a Realm-persisted record with an integer key, holding identifiers, an active flag, an
 * offset timestamp, a quantity and text fields.
 */
using Realms;
using System;

namespace Core.Models
{
    public class CantinaExtratoConsumoModel : RealmObject
    {
        [PrimaryKey]
        public int CdCantinaExtratoConsumo { get; set; }
        public int CdPessoa { get; set; }
        public int CdCliente { get; set; }
        public bool SnAtivo { get; set; }
        public string DsProduto { get; set; }
        public DateTimeOffset DtOperacao { get; set; }
        public int NrQuantidade { get; set; }
        public string DsFormaPagamento { get; set; }
        /// <summary>
        /// Held as a string, so it must be parsed before any arithmetic.
        /// </summary>
        public string DsTotal { get; set; }
    }
}
