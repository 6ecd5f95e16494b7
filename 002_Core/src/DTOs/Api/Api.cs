/*
 * Declares property-only classes whose JsonProperty attributes bind each C# property to a
 * snake_case JSON key, so Newtonsoft.Json can build these objects from API payloads and write them
 * back with the same keys. The classes hold no logic and call nothing. The only nesting is
 * RecadoChat, which embeds a list of RecadoMensagen. Several classes repeat the same integer keys,
 * such as cd_turma, cd_turma_etapa, cd_pessoa, cd_disciplina and cd_categoria, and callers can use
 * these to relate records. Whether each property is nullable decides what a JSON null or a missing
 * key turns into.
 */
using Humanizer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Core.DTOs.Api
{
    /// <summary>
    /// Carries cd_turma_etapa together with cd_turma. FichasIndividual, AvaliacaoInstitucional,
    /// LinhaTempo, Etapa and DisciplinaBoletim carry the same cd_turma_etapa key.
    /// </summary>
    public class TurmasEtapa
    {
        /// <summary>
        /// The string in each JsonProperty attribute, not the C# property name, is the key on the
        /// wire. Renaming a property leaves the JSON unchanged, while editing the string changes
        /// which key is read and written.
        /// </summary>
        [JsonProperty("cd_turma_etapa")]
        public int CdTurmaEtapa { get; set; }
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        [JsonProperty("nr_etapa")]
        public int NrEtapa { get; set; }
        [JsonProperty("nr_ordenacao")]
        public int NrOrdenacao { get; set; }
        /// <summary>
        /// These four dates are DateTimeOffset?, so a JSON null or a missing key leaves them null.
        /// A non-nullable DateTimeOffset elsewhere gets DateTimeOffset.MinValue when its key is
        /// missing. With default settings, it makes Newtonsoft.Json throw when the value is an
        /// explicit null.
        /// </summary>
        [JsonProperty("dt_inicio")]
        public DateTimeOffset? DtInicio { get; set; }
        [JsonProperty("dt_fim")]
        public DateTimeOffset? DtFim { get; set; }
        [JsonProperty("dt_liberacao_np")]
        public DateTimeOffset? DtLiberacaoNp { get; set; }
        [JsonProperty("dt_liberacao_re")]
        public DateTimeOffset? DtLiberacaoRe { get; set; }
        [JsonProperty("dt_liberacao_mp")]
        public DateTimeOffset? DtLiberacaoMp { get; set; }
        /// <summary>
        /// A missing sn_ativo reads as false, the bool default, in this class and in every other
        /// class that carries it.
        /// </summary>
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
    }
    /// <summary>
    /// Carries cd_matricula, the same key that Etapa and DisciplinaBoletim carry, and links it to
    /// cd_pessoa and cd_turma.
    /// </summary>
    public class Matricula
    {
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        [JsonProperty("sn_matriculado")]
        public bool SnMatriculado { get; set; }
        /// <summary>
        /// The situation arrives as free text and is stored as given; nothing here parses or checks
        /// it against SnMatriculado.
        /// </summary>
        [JsonProperty("ds_situacao_matricula")]
        public string DsSituacaoMatricula { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }

    }

    /// <summary>
    /// Holds cd_menu, which LinhaTempo also carries as a nullable key, and places it under a
    /// cd_turma.
    /// </summary>
    public class Menu
    {
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        [JsonProperty("cd_menu")]
        public int CdMenu { get; set; }
        [JsonProperty("ds_chave")]
        public string DsChave { get; set; }
        [JsonProperty("ds_menu")]
        public string DsMenu { get; set; }
        [JsonProperty("sn_permitir_desmarcar")]
        public bool SnPermitirDesmarcar { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        /// <summary>
        /// ds_grupo and ds_chave_grupo are plain strings, so a missing key or a JSON null leaves
        /// them null.
        /// </summary>
        [JsonProperty("ds_grupo")]
        public string DsGrupo { get; set; }
        [JsonProperty("ds_chave_grupo")]
        public string DsChaveGrupo { get; set; }
        /// <summary>
        /// nr_ordem is a plain int, so a missing key reads as 0, and a JSON null throws with
        /// default serializer settings.
        /// </summary>
        [JsonProperty("nr_ordem")]
        public int NrOrdem { get; set; }


    }
    /// <summary>
    /// Its cd_disciplina is the same integer key that ProvasAluno, FichasIndividual,
    /// AvaliacaoInstitucional, LinhaTempo and DisciplinaBoletim carry.
    /// </summary>
    public class Disciplina
    {
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("cd_curso")]
        public int CdCurso { get; set; }
        [JsonProperty("ds_codigo_disciplina")]
        public string DsCodigoDisciplina { get; set; }
        [JsonProperty("ds_disciplina")]
        public string DsDisciplina { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }

    }

    /// <summary>
    /// Ties one cd_fi_prova to a turma, a disciplina and a pessoa. dt_prova is required as a
    /// non-nullable DateTimeOffset, while the grade and the two tracking dates may be null.
    /// </summary>
    public class ProvasAluno
    {
        [JsonProperty("cd_fi_prova")]
        public int CdFiProva { get; set; }
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("ds_professor")]
        public string DsProfessor { get; set; }
        [JsonProperty("nr_prova")]
        public int NrProva { get; set; }
        [JsonProperty("dt_prova")]
        public DateTimeOffset DtProva { get; set; }
        [JsonProperty("ds_prova")]
        public string DsProva { get; set; }
        [JsonProperty("nr_etapa")]
        public int NrEtapa { get; set; }
        /// <summary>
        /// vl_nota is double?, so a null stays null instead of becoming 0.0. That keeps a missing
        /// value apart from a real zero.
        /// </summary>
        [JsonProperty("vl_nota")]
        public double? VlNota { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        /// <summary>
        /// The nullable dt_recebido and dt_lido pair recurs in Mensalidade, RecadoMensagen,
        /// Noticia, AvaliacaoInstitucional and LinhaTempo. Either one is null when its key is
        /// absent or null.
        /// </summary>
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }

    }

    /// <summary>
    /// Each vl_ field is a separate double?, so the payload may fill any subset of them. A missing
    /// one reads as null, not 0.
    /// </summary>
    public class FichasIndividual
    {
        [JsonProperty("cd_ficha_individual")]
        public int CdFichaIndividual { get; set; }
        [JsonProperty("cd_turma_etapa")]
        public int CdTurmaEtapa { get; set; }
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("nr_etapa")]
        public int NrEtapa { get; set; }
        /// <summary>
        /// vl_nota and vl_nota_sa are two distinct keys. Each is read on its own, and nothing here
        /// combines them.
        /// </summary>
        [JsonProperty("vl_nota")]
        public double? VlNota { get; set; }
        [JsonProperty("vl_nota_sa")]
        public double? VlNotaSa { get; set; }
        [JsonProperty("vl_ajuste")]
        public double? VlAjuste { get; set; }
        [JsonProperty("vl_exame")]
        public double? VlExame { get; set; }
        [JsonProperty("vl_falta")]
        public double? VlFalta { get; set; }
        [JsonProperty("vl_exame_final")]
        public double? VlExameFinal { get; set; }
        /// <summary>
        /// vl_media_final and vl_media_anual arrive already computed in the JSON; this class does
        /// no arithmetic on the other vl_ fields.
        /// </summary>
        [JsonProperty("vl_media_final")]
        public double? VlMediaFinal { get; set; }
        [JsonProperty("vl_segunda_epoca")]
        public double? VlSegundaEpoca { get; set; }
        [JsonProperty("vl_media_anual")]
        public double? VlMediaAnual { get; set; }
        [JsonProperty("ds_parecer_descritivo")]
        public string DsParecerDescritivo { get; set; }
        [JsonProperty("ds_situacao_matricula")]
        public string DsSituacaoMatricula { get; set; }
        /// <summary>
        /// ds_situacao_cor is kept as a raw string and is not parsed. DisciplinaBoletim carries the
        /// same key.
        /// </summary>
        [JsonProperty("ds_situacao_cor")]
        public string DsSituacaoCor { get; set; }
        [JsonProperty("sn_situacao_matricula")]
        public bool SnSituacaoMatricula { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }

    }

    /// <summary>
    /// Both required values are non-nullable: vl_mensalidade is read as a double and dt_vencimento
    /// as a DateTimeOffset. A missing key gives 0 or DateTimeOffset.MinValue, and an explicit null
    /// throws with default settings.
    /// </summary>
    public class Mensalidade
    {
        [JsonProperty("cd_mensalidade")]
        public int CdMensalidade { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        /// <summary>
        /// ds_situacao, ds_situacao_mensalidade and sn_pago are three separate keys, and each is
        /// read on its own.
        /// </summary>
        [JsonProperty("ds_situacao")]
        public string DsSituacao { get; set; }
        [JsonProperty("nr_parcela")]
        public int NrParcela { get; set; }
        [JsonProperty("vl_mensalidade")]
        public double VlMensalidade { get; set; }
        [JsonProperty("dt_vencimento")]
        public DateTimeOffset DtVencimento { get; set; }
        /// <summary>
        /// Being a string, ds_codigo_barra keeps exactly the characters of the JSON string,
        /// including any leading zeros.
        /// </summary>
        [JsonProperty("ds_codigo_barra")]
        public string DsCodigoBarra { get; set; }
        [JsonProperty("ds_descricao")]
        public string DsDescricao { get; set; }
        [JsonProperty("sn_desconto_condicional")]
        public bool SnDescontoCondicional { get; set; }
        [JsonProperty("ds_instrucao")]
        public string DsInstrucao { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
        [JsonProperty("ds_situacao_mensalidade")]
        public string DsSituacaoMensalidade { get; set; }
        [JsonProperty("sn_pago")]
        public bool SnPago { get; set; }
        /// <summary>
        /// ds_link_pix is a plain string and stays null when the key is missing.
        /// </summary>
        [JsonProperty("ds_link_pix")]
        public string DsLinkPix { get; set; }


    }


    /// <summary>
    /// Its cd_categoria is the same key that RecadoOrigenDestino and RecadoMensagen carry.
    /// cd_categoria_origem is a second, non-nullable int in the same record.
    /// </summary>
    public class RecadoCategoria
    {
        [JsonProperty("cd_categoria")]
        public int CdCategoria { get; set; }
        [JsonProperty("cd_categoria_origem")]
        public int CdCategoriaOrigem { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        [JsonProperty("ds_categoria")]
        public string DsCategoria { get; set; }
        [JsonProperty("ds_chave")]
        public string DsChave { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
    }

    /// <summary>
    /// Pairs an origin group and role with a destination group and role under one cd_categoria. Its
    /// cd_origem_destino key also appears in RecadoChat.
    /// </summary>
    public class RecadoOrigenDestino
    {
        [JsonProperty("cd_origem_destino")]
        public int CdOrigemDestino { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        [JsonProperty("cd_grupo_origem")]
        public int CdGrupoOrigem { get; set; }
        [JsonProperty("cd_grupo_destino")]
        public int CdGrupoDestino { get; set; }
        [JsonProperty("ds_papel_origem")]
        public string DsPapelOrigem { get; set; }
        [JsonProperty("ds_papel_destino")]
        public string DsPapelDestino { get; set; }
        [JsonProperty("cd_categoria")]
        public int CdCategoria { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
    }

    /// <summary>
    /// Element type of RecadoChat.RecadoMensagens. The same shape is used whether the object is
    /// read on its own or inside that list.
    /// </summary>
    public class RecadoMensagen
    {
        [JsonProperty("cd_recado_robo")]
        public int CdRecadoRobo { get; set; }
        [JsonProperty("cd_pessoa_origem")]
        public int CdPessoaOrigem { get; set; }
        [JsonProperty("cd_pessoa_destino")]
        public int CdPessoaDestino { get; set; }
        [JsonProperty("dt_recado")]
        public DateTimeOffset DtRecado { get; set; }
        [JsonProperty("ds_titulo")]
        public string DsTitulo { get; set; }
        [JsonProperty("me_recado")]
        public string MeRecado { get; set; }
        [JsonProperty("sn_solicita_confirmacao")]
        public bool SnSolicitaConfirmacao { get; set; }
        [JsonProperty("dt_prazo_autorizacao")]
        public DateTimeOffset? DtPrazoAutorizacao { get; set; }
        [JsonProperty("cd_categoria")]
        public int CdCategoria { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
        /// <summary>
        /// cd_responsavel and nr_tipo are non-nullable ints, so a missing key reads as 0.
        /// </summary>
        [JsonProperty("cd_responsavel")]
        public int CdResponsavel { get; set; }
        [JsonProperty("nr_tipo")]
        public int NrTipo { get; set; }
        [JsonProperty("sn_mobile")]
        public bool SnMobile { get; set; }
        /// <summary>
        /// Unlike the other cd_ keys, cd_recado_origem is declared as a string. Its value is held
        /// as text, and a missing key gives null rather than 0.
        /// </summary>
        [JsonProperty("cd_recado_origem")]
        public string CdRecadoOrigem { get; set; }
        /// <summary>
        /// The attachment data is split across four keys. sn_anexo is a bool and nr_tamanho_anexo
        /// is int?, so the size can be null whatever the flag says.
        /// </summary>
        [JsonProperty("sn_anexo")]
        public bool SnAnexo { get; set; }
        [JsonProperty("nm_titulo_anexo")]
        public string NmTituloAnexo { get; set; }
        [JsonProperty("nm_arquivo_anexo")]
        public string NmArquivoAnexo { get; set; }
        [JsonProperty("nr_tamanho_anexo")]
        public int? NrTamanhoAnexo { get; set; }

    }
    /// <summary>
    /// Adds four resposta ids to the cd_origem_destino and role keys of RecadoOrigenDestino, and
    /// nests the chat's messages under recado_mensagens.
    /// </summary>
    public class RecadoChat
    {
        [JsonProperty("cd_grupo_origem_resposta")]
        public int CdGrupoOrigemResposta { get; set; }
        [JsonProperty("cd_grupo_destino_resposta")]
        public int CdGrupoDestinoResposta { get; set; }
        [JsonProperty("cd_pessoa_origem_resposta")]
        public int CdPessoaOrigemResposta { get; set; }
        [JsonProperty("cd_pessoa_destino_resposta")]
        public int CdPessoaDestinoResposta { get; set; }
        [JsonProperty("cd_origem_destino")]
        public int CdOrigemDestino { get; set; }
        [JsonProperty("cd_grupo")]
        public int CdGrupo { get; set; }
        [JsonProperty("ds_papel_origem")]
        public string DsPapelOrigem { get; set; }
        [JsonProperty("ds_papel_destino")]
        public string DsPapelDestino { get; set; }
        [JsonProperty("ds_pessoa")]
        public string DsPessoa { get; set; }
        [JsonProperty("dt_recado")]
        public DateTimeOffset DtRecado { get; set; }
        [JsonProperty("me_recado")]
        public string MeRecado { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("sn_anexo")]
        public bool SnAnexo { get; set; }
        /// <summary>
        /// For an IList&lt;T&gt; property, Newtonsoft.Json creates a List&lt;RecadoMensagen&gt; and
        /// fills it from the JSON array, in array order. The property stays null when the key is
        /// missing or null, so code must check for null before it iterates.
        /// </summary>
        [JsonProperty("recado_mensagens")]
        public IList<RecadoMensagen> RecadoMensagens { get; set; }
    }

    /// <summary>
    /// Unlike most classes here, cd_pessoa is int?, so the same shape can carry a record with no
    /// pessoa attached.
    /// </summary>
    public class Noticia
    {
        [JsonProperty("cd_noticia")]
        public int CdNoticia { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        [JsonProperty("ds_titulo")]
        public string DsTitulo { get; set; }
        [JsonProperty("dt_noticia")]
        public DateTimeOffset DtNoticia { get; set; }
        [JsonProperty("ds_link_imagem")]
        public string DsLinkImagem { get; set; }
        [JsonProperty("me_descricao")]
        public string MeDescricao { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("cd_pessoa")]
        public int? CdPessoa { get; set; }
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
    }

    /// <summary>
    /// cd_turma, cd_turma_etapa and cd_disciplina are int?, and a payload can leave any of them
    /// null. cd_pessoa, dt_inicio and dt_fim are required value types.
    /// </summary>
    public class AvaliacaoInstitucional
    {
        [JsonProperty("cd_avaliacao")]
        public int CdAvaliacao { get; set; }
        [JsonProperty("cd_turma")]
        public int? CdTurma { get; set; }
        [JsonProperty("cd_turma_etapa")]
        public int? CdTurmaEtapa { get; set; }
        [JsonProperty("cd_disciplina")]
        public int? CdDisciplina { get; set; }
        [JsonProperty("ds_link")]
        public string DsLink { get; set; }
        [JsonProperty("ds_avaliacao")]
        public string DsAvaliacao { get; set; }
        [JsonProperty("dt_inicio")]
        public DateTimeOffset DtInicio { get; set; }
        [JsonProperty("dt_fim")]
        public DateTimeOffset DtFim { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        /// <summary>
        /// nr_status is int? and ds_status is a string. Both are read independently, and either may
        /// be null.
        /// </summary>
        [JsonProperty("nr_status")]
        public int? NrStatus { get; set; }
        [JsonProperty("ds_status")]
        public string DsStatus { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }

    }

    /// <summary>
    /// Every link key here is int? except cd_regra_notificacao, so a timeline entry can refer to
    /// any subset of menu, turma, etapa or disciplina.
    /// </summary>
    public class LinhaTempo
    {
        [JsonProperty("cd_linha_tempo")]
        public int CdLinhaTempo { get; set; }
        [JsonProperty("cd_pessoa")]
        public int? CdPessoa { get; set; }
        /// <summary>
        /// The JSON key is cd_pessoa_responsavel but the property is CdResponsavel. Code that looks
        /// for the key by name must use the attribute string.
        /// </summary>
        [JsonProperty("cd_pessoa_responsavel")]
        public int? CdResponsavel { get; set; }
        [JsonProperty("cd_cliente")]
        public int? CdCliente { get; set; }
        [JsonProperty("cd_menu")]
        public int? CdMenu { get; set; }
        [JsonProperty("cd_turma_etapa")]
        public int? CdTurmaEtapa { get; set; }
        [JsonProperty("cd_turma")]
        public int? CdTurma { get; set; }
        [JsonProperty("cd_disciplina")]
        public int? CdDisciplina { get; set; }
        [JsonProperty("cd_chave_informacao")]
        public int? CdChaveInformacao { get; set; }
        /// <summary>
        /// cd_regra_notificacao is a plain int, the only non-nullable cd_ link in this class, so a
        /// missing key reads as 0.
        /// </summary>
        [JsonProperty("cd_regra_notificacao")]
        public int CdRegraNotificacao { get; set; }
        /// <summary>
        /// dt_exibicao is non-nullable, so a missing key gives DateTimeOffset.MinValue, and a JSON
        /// null throws with default settings.
        /// </summary>
        [JsonProperty("dt_exibicao")]
        public DateTimeOffset DtExibicao { get; set; }
        [JsonProperty("ds_titulo")]
        public string DsTitulo { get; set; }
        [JsonProperty("ds_mensagem")]
        public string DsMensagem { get; set; }
        [JsonProperty("ds_titulo_tela_detalhe")]
        public string DsTituloTelaDetalhe { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
    }

    /// <summary>
    /// Attaches a cd_matricula to a cd_turma_etapa. nr_ordenacao is the same key that TurmasEtapa
    /// carries.
    /// </summary>
    public class Etapa
    {
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("cd_turma_etapa")]
        public int CdTurmaEtapa { get; set; }
        [JsonProperty("nr_etapa")]
        public int NrEtapa { get; set; }
        [JsonProperty("ds_etapa_abreviado")]
        public string DsEtapaAbreviado { get; set; }
        [JsonProperty("ds_etapa_descricao")]
        public string DsEtapaDescricao { get; set; }
        /// <summary>
        /// sn_etapa_atual is read per record; nothing here enforces that only one record has it set
        /// to true.
        /// </summary>
        [JsonProperty("sn_etapa_atual")]
        public bool SnEtapaAtual { get; set; }
        [JsonProperty("nr_ordenacao")]
        public int NrOrdenacao { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }

    }

    /// <summary>
    /// Keeps cd_turma and cd_turma_matricula as two separate ints, next to the
    /// sn_disciplina_fora_turma_matricula flag, all taken directly from the JSON.
    /// </summary>
    public class DisciplinaBoletim
    {
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("cd_turma_etapa")]
        public int CdTurmaEtapa { get; set; }
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        [JsonProperty("cd_turma_matricula")]
        public int CdTurmaMatricula { get; set; }
        [JsonProperty("nr_etapa")]
        public int NrEtapa { get; set; }
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("ds_disciplina")]
        public string DsDisciplina { get; set; }
        [JsonProperty("ds_turma")]
        public string DsTurma { get; set; }
        [JsonProperty("vl_nota")]
        public double? VlNota { get; set; }
        [JsonProperty("ds_situacao")]
        public string DsSituacao { get; set; }
        [JsonProperty("ds_situacao_cor")]
        public string DsSituacaoCor { get; set; }
        [JsonProperty("sn_disciplina_fora_turma_matricula")]
        public bool SnDisciplinaForaTurmaMatricula { get; set; }
        /// <summary>
        /// Both release dates are nullable, so a null or missing key stays null rather than
        /// becoming DateTimeOffset.MinValue.
        /// </summary>
        [JsonProperty("dt_liberacao_mp")]
        public DateTimeOffset? DtLiberacaoMp { get; set; }
        [JsonProperty("dt_liberacao_exame_final")]
        public DateTimeOffset? DtLiberacaoExameFinal { get; set; }
        [JsonProperty("sn_situacao_exame")]
        public bool SnSituacaoExame { get; set; }
        /// <summary>
        /// vl_exame_final and vl_media_final reuse the FichasIndividual keys and the same double?
        /// type, so a null grade stays null in both classes.
        /// </summary>
        [JsonProperty("vl_exame_final")]
        public double? VlExameFinal { get; set; }
        [JsonProperty("vl_media_final")]
        public double? VlMediaFinal { get; set; }
        [JsonProperty("sn_faltou_exame")]
        public bool SnFaltouExame { get; set; }
        [JsonProperty("ds_situacao_exame")]
        public string DsSituacaoExame { get; set; }
        [JsonProperty("ds_situacao_cor_exame")]
        public string DsSituacaoCorExame { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }

    }

}
