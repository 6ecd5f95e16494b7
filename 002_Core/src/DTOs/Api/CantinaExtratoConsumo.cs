/*
 * Maps one canteen purchase from snake_case JSON keys through Newtonsoft.Json attributes.
 * NrQuantidade is an integer, but the total arrives as preformatted text, so purchases cannot be
 * summed without parsing it back.
 */
using Newtonsoft.Json;
using System;

namespace Core.DTOs.Api
{
    /// <summary>
    /// One canteen purchase of a person. DsTotal is display text, not a number.
    /// </summary>
    public class CantinaExtratoConsumo
    {
        [JsonProperty("cd_cantina_extrato_consumo")]
        public int CdCantinaExtratoConsumo { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("ds_produto")]
        public string DsProduto { get; set; }
        /// <summary>
        /// This date is not nullable: an absent key leaves DateTimeOffset.MinValue.
        /// </summary>
        [JsonProperty("dt_operacao")]
        public DateTimeOffset DtOperacao { get; set; }
        [JsonProperty("nr_quantidade")]
        public int NrQuantidade { get; set; }
        [JsonProperty("ds_forma_pagamento")]
        public string DsFormaPagamento { get; set; }
        [JsonProperty("ds_total")]
        public string DsTotal { get; set; }
    }
}
