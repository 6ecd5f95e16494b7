using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    /// <summary>
    /// Holds only the id of a ControleConteudo the server has accepted.
    /// </summary>
    public class ControleConteudoSincronizado
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }

	/// <summary>
	/// App wide setting as a key and a string value, so the caller parses the value.
	/// </summary>
	public class ParametroApp
	{
		[JsonProperty("cd_parametro_app")]
		public int CdParametroApp { get; set; }

		[JsonProperty("ds_chave")]
		public string DsChave { get; set; }

		[JsonProperty("ds_valor")]
		public string DsValor { get; set; }

		[JsonProperty("ds_cliente_app")]
		public string DsClienteApp { get; set; }

		[JsonProperty("sn_ativo")]
		public bool SnAtivo { get; set; }
	}
    
	/// <summary>
	/// Per school setting, where DsTipo goes with DsValor so the raw string can be read by its
	/// type.
	/// </summary>
	public class ParametroCliente
	{
		[JsonProperty("cd_cliente")]
		public int CdCliente { get; set; }

		[JsonProperty("cd_parametro")]
		public int CdParametro { get; set; }

		[JsonProperty("ds_chave")]
		public string DsChave { get; set; }

		[JsonProperty("ds_tipo")]
		public string DsTipo { get; set; }

		[JsonProperty("ds_valor")]
		public string DsValor { get; set; }

		[JsonProperty("sn_ativo")]
		public bool SnAtivo { get; set; }
	}

	/// <summary>
	/// School record with its year and semester limits, all kept as strings.
	/// </summary>
	public class Cliente
	{
		[JsonProperty("cd_cliente")]
		public int CdCliente { get; set; }

		[JsonProperty("ds_cliente")]
		public string DsCliente { get; set; }

		[JsonProperty("ds_tema_chave")]
		public string DsTemaChave { get; set; }

		[JsonProperty("sn_ativo")]
		public bool SnAtivo { get; set; }
        
        /// <summary>
        /// These values are strings, so comparing them as text only orders them right if the server
        /// keeps one fixed width format.
        /// </summary>
        [JsonProperty("ds_anosemestre_atual")]
        public string DsAnoSemestreAtual { get; set; }

        [JsonProperty("ds_anosemestre_bloqueio")]
        public string DsAnoSemestreBloqueio { get; set; }
        
        [JsonProperty("ds_anosemestre_minimo")]
        public string DsAnoSemestreMinimo { get; set; }
	}

	/// <summary>
	/// Person linked to a school, with CdResponsavel pointing to the person responsible for them.
	/// </summary>
	public class Pessoa
	{
		[JsonProperty("cd_pessoa")]
		public int CdPessoa { get; set; }

		[JsonProperty("cd_cliente")]
		public int CdCliente { get; set; }

		[JsonProperty("ds_nome")]
		public string DsNome { get; set; }

		[JsonProperty("sn_ativo")]
		public bool SnAtivo { get; set; }

		/// <summary>
		/// CdResponsavel is an int, not nullable, so a missing value deserializes as 0.
		/// </summary>
		[JsonProperty("cd_responsavel")]
		public int CdResponsavel { get; set; }

		[JsonProperty("sn_financeiro")]
		public bool SnFinanceiro { get; set; }
	}

	/// <summary>
	/// Course with optional links, each of which may be null.
	/// </summary>
	public class Curso
	{
		[JsonProperty("cd_curso")]
		public int CdCurso { get; set; }

		[JsonProperty("cd_cliente")]
		public int CdCliente { get; set; }

		[JsonProperty("ds_curso")]
		public string DsCurso { get; set; }

        [JsonProperty("ds_grau")]
        public string DsGrau { get; set; }

		[JsonProperty("ds_link_curso")]
		public string DsLinkCurso { get; set; }

		[JsonProperty("ds_link_imagem")]
		public string DsLinkImagem { get; set; }

		[JsonProperty("sn_ativo")]
		public bool SnAtivo { get; set; }
	}

	/// <summary>
	/// Class with its course, term and stage labels.
	/// </summary>
	public class Turma
	{
		[JsonProperty("cd_turma")]
		public int CdTurma { get; set; }

		[JsonProperty("cd_curso")]
		public int CdCurso { get; set; }

		/// <summary>
		/// The casing differs from DsAnoSemestreAtual in Cliente, so name based mapping must use
		/// each name as it stands.
		/// </summary>
		[JsonProperty("ds_anosemestre")]
		public string DsAnosemestre { get; set; }

		[JsonProperty("ds_chave_turma")]
		public string DsChaveTurma { get; set; }

		[JsonProperty("ds_descricao")]
		public string DsDescricao { get; set; }

        [JsonProperty("ds_turno")]
        public string DsTurno { get; set; }
        
        [JsonProperty("ds_serie")]
        public string DsSerie { get; set; }

        [JsonProperty("ds_descricao_etapa")]
        public string DsDescricaoEtapa { get; set; }

        [JsonProperty("ds_etapa_abreviado")]
        public string DsEtapaAbreviado { get; set; }

		[JsonProperty("ds_descricao_etapa_final")]
		public string DsDescricaoEtapaFinal { get; set; }
        
		[JsonProperty("sn_ativo")]
		public bool SnAtivo { get; set; }
	}
}
