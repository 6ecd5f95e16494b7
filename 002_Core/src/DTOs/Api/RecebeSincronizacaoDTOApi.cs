/*
 * Defines the record types a sync reply deserializes into and the wrapper that carries them:
 * RecebeSincronizacaoDTOApi holds a success flag and a ResultadoSincronizacao, which holds the
 * server timestamp and one list per record type. Newtonsoft.Json maps each property from the
 * snake_case key in its attribute. Nothing here validates or links records, so relations such as
 * Turma.CdCurso to Curso.CdCurso or Pessoa.CdCliente to Cliente.CdCliente are plain integers for
 * the reader to join. Non-nullable int and bool fields fall back to 0 and false when a key is
 * missing.
 */
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    public class ControleConteudoSincronizado
    {
        /// <summary>
        /// The reply returns only this field for each item.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
    }

	/// <summary>
	/// App-wide key/value setting: DsValor is a string whatever it encodes, and DsClienteApp is a
	/// string rather than the integer cd_cliente used elsewhere.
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
    
	public class ParametroCliente
	{
		[JsonProperty("cd_cliente")]
		public int CdCliente { get; set; }

		[JsonProperty("cd_parametro")]
		public int CdParametro { get; set; }

		[JsonProperty("ds_chave")]
		public string DsChave { get; set; }

		/// <summary>
		/// DsTipo travels beside a string DsValor, and the deserializer never types the value, so
		/// any conversion based on DsTipo is left to whoever reads it.
		/// </summary>
		[JsonProperty("ds_tipo")]
		public string DsTipo { get; set; }

		[JsonProperty("ds_valor")]
		public string DsValor { get; set; }

		[JsonProperty("sn_ativo")]
		public bool SnAtivo { get; set; }
	}

	public class Cliente
	{
		[JsonProperty("cd_cliente")]
		public int CdCliente { get; set; }

		[JsonProperty("ds_cliente")]
		public string DsCliente { get; set; }

		[JsonProperty("ds_tema_chave")]
		public string DsTemaChave { get; set; }

		/// <summary>
		/// SnAtivo here and on the other record types is a plain bool that reads as false when its
		/// key is missing.
		/// </summary>
		[JsonProperty("sn_ativo")]
		public bool SnAtivo { get; set; }
        
        /// <summary>
        /// The three DsAnoSemestre* values are strings, not numbers or dates, so comparing them
        /// depends on how the reader parses them.
        /// </summary>
        [JsonProperty("ds_anosemestre_atual")]
        public string DsAnoSemestreAtual { get; set; }

        [JsonProperty("ds_anosemestre_bloqueio")]
        public string DsAnoSemestreBloqueio { get; set; }
        
        [JsonProperty("ds_anosemestre_minimo")]
        public string DsAnoSemestreMinimo { get; set; }
	}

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
		/// A missing cd_responsavel leaves 0; a JSON null here makes Newtonsoft.Json throw, since
		/// an int cannot hold it.
		/// </summary>
		[JsonProperty("cd_responsavel")]
		public int CdResponsavel { get; set; }

		[JsonProperty("sn_financeiro")]
		public bool SnFinanceiro { get; set; }
	}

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

		/// <summary>
		/// Links arrive as plain strings and stay null when their keys are absent.
		/// </summary>
		[JsonProperty("ds_link_curso")]
		public string DsLinkCurso { get; set; }

		[JsonProperty("ds_link_imagem")]
		public string DsLinkImagem { get; set; }

		[JsonProperty("sn_ativo")]
		public bool SnAtivo { get; set; }
	}

	/// <summary>
	/// CdCurso is the only link from a Turma back to its Curso; DsChaveTurma is a separate string
	/// key.
	/// </summary>
	public class Turma
	{
		[JsonProperty("cd_turma")]
		public int CdTurma { get; set; }

		[JsonProperty("cd_curso")]
		public int CdCurso { get; set; }

		/// <summary>
		/// Same string form as the Cliente DsAnoSemestre* fields, so a Turma can be compared with
		/// them only as text or after parsing.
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

namespace Core.DTOs.Api
{
    /// <summary>
    /// Reply of login, sincronizacao, controle-conteudo, visitante and recado. Only Sucesso is read
    /// by every caller; Resultado is read when Sucesso is true.
    /// </summary>
    public class RecebeSincronizacaoDTOApi
    {
        [JsonProperty("sucesso")]
        public bool Sucesso { get; set; }

        /// <summary>
        /// When the key is absent, Resultado stays null, and a reply with no sucesso key reads as
        /// false.
        /// </summary>
        [JsonProperty("resultado")]
        public ResultadoSincronizacao Resultado { get; set; }
    }

    /// <summary>
    /// Everything one sync reply carries. The app saves the lists in this order and iterates each
    /// without a null check, so every list must be present (possibly empty). DtSincronizacao is the
    /// server's now: the next dt_base and the date grades and due dates are compared with.
    /// </summary>
    public class ResultadoSincronizacao
    {
        /// <summary>
        /// This class initializes none of its lists, unlike the request DTOs' constructors, so an
        /// absent or null key leaves that property null rather than empty. Newtonsoft.Json fills
        /// each IList&lt;T&gt; it does read with a List&lt;T&gt;. A missing dt_sincronizacao leaves
        /// default(DateTimeOffset).
        /// </summary>
        [JsonProperty("dt_sincronizacao")]
        public System.DateTimeOffset DtSincronizacao { get; set; }
        /// <summary>
        /// Each item echoes only an id string, which has the same type as the Id of the
        /// ControleConteudo entries sent in the request.
        /// </summary>
        [JsonProperty("controle_conteudos_sincronizados")]
        public System.Collections.Generic.IList<ControleConteudoSincronizado> ControleConteudosSincronizados { get; set; }
        [JsonProperty("parametros_app")]
        public System.Collections.Generic.IList<ParametroApp> ParametrosApp { get; set; }
        [JsonProperty("clientes")]
        public System.Collections.Generic.IList<Cliente> Clientes { get; set; }
        [JsonProperty("parametros_cliente")]
        public System.Collections.Generic.IList<ParametroCliente> ParametrosCliente { get; set; }
        [JsonProperty("pessoas")]
        public System.Collections.Generic.IList<Pessoa> Pessoas { get; set; }
        [JsonProperty("cursos")]
        public System.Collections.Generic.IList<Curso> Cursos { get; set; }
        [JsonProperty("turmas")]
        public System.Collections.Generic.IList<Turma> Turmas { get; set; }
        [JsonProperty("matriculas")]
        public System.Collections.Generic.IList<Matricula> Matriculas { get; set; }
        [JsonProperty("menus")]
        public System.Collections.Generic.IList<Menu> Menus { get; set; }
        [JsonProperty("mensalidades")]
        public System.Collections.Generic.IList<Mensalidade> Mensalidades { get; set; }
        [JsonProperty("recado_categorias")]
        public System.Collections.Generic.IList<RecadoCategoria> RecadoCategorias { get; set; }
        /// <summary>
        /// The JSON key decides what is read, not the property or type name, so renaming
        /// RecadoOrigenDestino or this property leaves deserialization unchanged as long as the
        /// attribute keeps recado_origens_destinos.
        /// </summary>
        [JsonProperty("recado_origens_destinos")]
        public System.Collections.Generic.IList<RecadoOrigenDestino> RecadoOrigensDestinos { get; set; }
        [JsonProperty("recado_chats")]
        public System.Collections.Generic.IList<RecadoChat> RecadoChats { get; set; }
        [JsonProperty("noticias")]
        public System.Collections.Generic.IList<Noticia> Noticias { get; set; }
        [JsonProperty("avaliacoes_institucionais")]
        public System.Collections.Generic.IList<AvaliacaoInstitucional> AvaliacoesInstitucionais { get; set; }
        [JsonProperty("linha_tempo")]
        public System.Collections.Generic.IList<LinhaTempo> LinhaTempo { get; set; }
        [JsonProperty("etapas")]
        public System.Collections.Generic.IList<Etapa> Etapas { get; set; }
        [JsonProperty("disciplinas_boletim")]
        public System.Collections.Generic.IList<DisciplinaBoletim> DisciplinasBoletim { get; set; }
        [JsonProperty("disciplinas_aula")]
        public System.Collections.Generic.IList<DisciplinaAula> DisciplinasAula { get; set; }
        [JsonProperty("disciplinas_material_apoio")]
        public System.Collections.Generic.IList<DisciplinaMaterialApoio> DisciplinasMaterialApoio { get; set; }
        [JsonProperty("provas")]
        public System.Collections.Generic.IList<Prova> Provas { get; set; }
        [JsonProperty("medias")]
        public System.Collections.Generic.IList<Media> Medias { get; set; }
        /// <summary>
        /// The key is singular like the property, yet it still holds a list.
        /// </summary>
        [JsonProperty("parecer_descritivo")]
        public System.Collections.Generic.IList<ParecerDescritivo> ParecerDescritivo { get; set; }
        [JsonProperty("aulas")]
        public System.Collections.Generic.IList<Aula> Aulas { get; set; }
        [JsonProperty("materiais_apoio")]
        public System.Collections.Generic.IList<MaterialApoio> MateriaisApoio { get; set; }
        [JsonProperty("materiais_apoio_arquivos")]
        public System.Collections.Generic.IList<MaterialApoioArquivo> MateriaisApoioArquivos { get; set; }
        [JsonProperty("horarios")]
        public System.Collections.Generic.IList<Horario> Horarios { get; set; }
        [JsonProperty("cantina_saldos")]
        public System.Collections.Generic.IList<CantinaSaldo> CantinaSaldos { get; set; }
        [JsonProperty("cantina_extratos_consumo")]
        public System.Collections.Generic.IList<CantinaExtratoConsumo> CantinaExtratosConsumo { get; set; }
        [JsonProperty("rotinas")]
        public System.Collections.Generic.IList<Rotina> Rotinas { get; set; }
        [JsonProperty("tarefas")]
        public System.Collections.Generic.IList<Tarefa> Tarefas { get; set; }
        [JsonProperty("menus_customizados")]
        public System.Collections.Generic.IList<MenuCustomizado> MenusCustomizados { get; set; }
    }
}
