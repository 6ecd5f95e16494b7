/*
 * Declares a Realm-persisted record with an integer key, a PerfilModel link and an optional
 * timestamp, plus a plain class outside Realm.
 */
using Realms;
using System;

namespace Core.Models
{
    public class ConfiguracaoModel : RealmObject
    {
        [PrimaryKey]
        public int CdConfiguracao { get; set; }
        /// <summary>
        /// A RealmObject-typed property is stored as a link to that object.
        /// </summary>
        public PerfilModel ObjPerfilSelecionado { get; set; }
        public DateTimeOffset? DtUltimaSincronizacao { get; set; }
    }

    public class ConfiguracaoTipoModel
    {
        public int Tipo { get; set; }
        public string Icone { get; set; }
        public string Nome { get; set; }
    }
}
