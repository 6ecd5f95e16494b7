/*
 * Request body with fields for one message and a list of PessoaRecado entries, each with its own
 * cd_pessoa, read, received and confirmed flags, and optional dates. Newtonsoft.Json writes every
 * property under its attribute key, and nullable dates left unset go out as JSON null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    public class PessoaRecado
    {
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        
        [JsonProperty("sn_lido")]
        public bool SnLido { get; set; }

        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }

        [JsonProperty("sn_recebido")]
        public bool SnRecebido { get; set; }

        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }

        [JsonProperty("sn_confirmado")]
        public bool SnConfirmado { get; set; }

        [JsonProperty("dt_aprovado")]
        public DateTimeOffset? DtAprovado { get; set; }
    }

    public class EnviaRecadoDTOApi
    {
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }

        /// <summary>
        /// Unlike the other cd_ codes, this one is a string, so it is serialized in quotes.
        /// </summary>
        [JsonProperty("cd_recado_origem")]
        public string CdRecadoOrigem { get; set; }

        /// <summary>
        /// Nullable, so an unset value goes out as JSON null rather than 0.
        /// </summary>
        [JsonProperty("cd_recado_pai_origem")]
        public int? CdRecadoPaiOrigem { get; set; }

        [JsonProperty("cd_categoria_origem")]
        public int CdCategoriaOrigem { get; set; }

        [JsonProperty("cd_grupo_origem")]
        public int CdGrupoOrigem { get; set; }

        [JsonProperty("cd_grupo_destino")]
        public int CdGrupoDestino { get; set; }

        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }

        /// <summary>
        /// Kept as a string, so the text the caller sets is sent as it is, without the
        /// DateTimeOffset formatting the other date fields get.
        /// </summary>
        [JsonProperty("dt_recado")]
        public string DtRecado { get; set; }

        [JsonProperty("sn_lido")]
        public bool SnLido { get; set; }

        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }

        [JsonProperty("ds_titulo")]
        public string DsTitulo { get; set; }

        [JsonProperty("me_recado")]
        public string MeRecado { get; set; }

        [JsonProperty("sn_solicita_confirmacao")]
        public bool SnSolicitaConfirmacao { get; set; }

        [JsonProperty("dt_prazo_autorizacao")]
        public DateTimeOffset? DtPrazoAutorizacao { get; set; }
                
        [JsonProperty("sn_mobile")]
        public bool SnMobile { get; set; }

        /// <summary>
        /// The key is camelCase arrPessoas, not snake_case like the rest, so renaming it changes
        /// the wire format.
        /// </summary>
        [JsonProperty("arrPessoas")]
        public IList<PessoaRecado> Pessoas { get; set; }

        public EnviaRecadoDTOApi()
        {
            // Starting with an empty list lets callers Add without a null check, and an unfilled
            // payload serializes as [] rather than null.
            Pessoas = new List<PessoaRecado>();
        }
    }
}
