/*
 * Realm-persisted object with links to ClienteModel and PessoaModel, several dates and flags, and
 * one computed property that is not stored.
 */
using Realms;
using System;

namespace Core.Models
{
    public class NoticiaModel : RealmObject
    {
        #region Propriedade

        public int CdNoticia { get; set; }

        public ClienteModel ObjCliente { get; set; }

        public string DsTitulo { get; set; }

        public DateTimeOffset DtNoticia { get; set; }

        /// <summary>
        /// [Ignored] keeps Realm from storing this property; it is recomputed from DtNoticia on
        /// each read, shifted to local time.
        /// </summary>
        [Ignored]
        public DateTimeOffset DtNoticiaLocal { get { return DtNoticia.ToLocalTime(); } }

        public string DsLinkImagem { get; set; }

        public string MeDescricao { get; set; }

        public bool SnAtivo { get; set; }

        public DateTimeOffset DtRecebido { get; set; }

        /// <summary>
        /// Nullable, and set independently of SnLido; nothing here keeps the two consistent.
        /// </summary>
        public DateTimeOffset? DtLido { get; set; }

        public bool SnLido { get; set; }

        public PessoaModel ObjPessoa { get; set; }

        #endregion
    }
}
