/*
 * Realm-stored person keyed by CdPessoa, belonging to a client and holding the code of their
 * responsible person.
 */
using Realms;

namespace Core.Models
{
    public class PessoaModel : RealmObject
    {
        [PrimaryKey]
        public int CdPessoa { get; set; }

        public ClienteModel ObjCliente { get; set; }

        public int CdResponsavel { get; set; }

        public string DsNome { get; set; }

        public string MeImgPessoa { get; set; }

        public bool SnFinanceiro { get; set; }

        public bool SnAtivo { get; set; }

        /// <summary>
        /// Getter-only, so Realm does not persist it; for example, CdPessoa 7 with CdResponsavel 7
        /// gives 1, and any other CdResponsavel gives 2.
        /// </summary>
        public int TpPapel => (CdPessoa == CdResponsavel) ? 1 : 2;
    }
}
