/*
 * Request body for a sync call: a list of Token entries, a list of ControleConteudo entries and a
 * ClienteApp string. The constructor creates both lists empty, so callers can append without null
 * checks, and an empty request still serializes both keys as [].
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    public class Token
    {
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }

        [JsonProperty("ds_id_dispositivo")]
        public string DsIdDispositivo { get; set; }

        [JsonProperty("ds_token")]
        public string DsToken { get; set; }

        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }

        [JsonProperty("sn_notificacao")]
        public bool SnNotificacao { get; set; }
    }
    
    public class ControleConteudo
    {
        /// <summary>
        /// A string key, the same type as the id that each ControleConteudoSincronizado in the sync
        /// reply carries.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("cd_conteudo")]
        public int CdConteudo { get; set; }

        [JsonProperty("cd_chave")]
        public int CdChave { get; set; }

        [JsonProperty("cd_responsavel")]
        public int CdResponsavel { get; set; }

        [JsonProperty("cd_aluno")]
        public int CdAluno { get; set; }

        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }

		/// <summary>
		/// Both dates are nullable, and unset ones are sent as JSON null.
		/// </summary>
		[JsonProperty("dt_recebido")]
		public DateTimeOffset? DtRecebido { get; set; }

		[JsonProperty("dt_lido")]
		public DateTimeOffset? DtLido { get; set; }
    }

    public class EnviaSincronizacaoDTOApi
    {
        [JsonProperty("tokens")]
		public List<Token> Tokens { get; set; }

        [JsonProperty("controle_conteudos")]
        public List<ControleConteudo> ControleConteudos { get; set; }

        [JsonProperty("cliente_app")]
        public string ClienteApp { get; set; }

        public EnviaSincronizacaoDTOApi()
        {
			Tokens = new List<Token>();
            ControleConteudos = new List<ControleConteudo>();
        }
    }
}
