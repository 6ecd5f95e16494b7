/*
 * Declares a Realm-stored record of integer, string and boolean fields. It has no primary key, so
 * identical entries can be stored more than once.
 */
using Realms;

namespace Core.Models
{
    public class EtapaModel : RealmObject
    {
        public int CdMatricula { get; set; }

        public int CdTurmaEtapa { get; set; }

        public int NrEtapa { get; set; }

        public string DsEtapaAbreviado { get; set; }

        public string DsEtapaDescricao { get; set; }

        public bool SnEtapaAtual { get; set; }

        public int NrOrdenacao { get; set; }

        public bool SnAtivo { get; set; }
    }
}
