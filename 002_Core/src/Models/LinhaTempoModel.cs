/*
 * Defines a Realm-stored record keyed by CdLinhaTempo, with optional related codes, display texts,
 * timestamps and read fields, plus one computed value that Realm does not store.
 */
using System;
using Realms;

namespace Core.Models
{
    public class LinhaTempoModel: RealmObject
    {
        /// <summary>
        /// Realm keeps one object per CdLinhaTempo, so adding a second with the same value fails
        /// unless it is added as an update.
        /// </summary>
        [PrimaryKey]
        public int CdLinhaTempo { get; set; }

        public int? CdPessoa { get; set; }
        public int? CdResponsavel { get; set; }
        public int? CdCliente { get; set; }
        public int? CdTurmaEtapa { get; set; }
        public int? CdTurma { get; set; }
        public int? CdDisciplina { get; set; }
        public int? CdChaveInformacao { get; set; }
        public int? CdMenu { get; set; }
        public int CdRegraNotificacao { get; set; }
        public DateTimeOffset DtExibicao { get; set; }
        public string DsTitulo { get; set; }
        public string DsMensagem { get; set; }
        public string DsTituloTelaDetalhe { get; set; }
        public bool SnAtivo { get; set; }
        public DateTimeOffset DtRecebido { get; set; }
        public DateTimeOffset? DtLido { get; set; }
        public bool SnLido { get; set; }

        /// <summary>
        /// Recomputed on every read, so it follows the device's current time zone and cannot be
        /// used in Realm queries.
        /// </summary>
        [Ignored]
        public DateTimeOffset DtExibicaoLocal { get => DtExibicao.ToLocalTime(); }
    }
}
