/*
 * Declares a Realm-persisted record keyed by CdCliente, holding several strings, MeImagem among
 * them, and an active flag.
 */
using Realms;

namespace Core.Models
{
    public class ClienteModel : RealmObject
    {
        [PrimaryKey]
        public int CdCliente { get; set; }
        public string DsCliente { get; set; }
        public string DsTemaChave { get; set; }
        public string MeImagem { get; set; }
        public bool SnAtivo { get; set; }
        /// <summary>
        /// Realm enforces no format or relation among these three string fields.
        /// </summary>
        public string DsAnoSemestreAtual { get; set; }
        public string DsAnoSemestreBloqueio { get; set; }
        public string DsAnoSemestreMinimo { get; set; }
    }
}
