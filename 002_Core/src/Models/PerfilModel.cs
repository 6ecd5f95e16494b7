/*
 * Realm-stored profile keyed by a string, linking a person to their currently selected enrollment.
 */
using Realms;

namespace Core.Models
{
    public class PerfilModel : RealmObject
    {
        [PrimaryKey]
        public string CdPerfil { get; set; }

        public PessoaModel ObjPessoa { get; set; }

        public MatriculaModel ObjMatriculaSelecionada { get; set; }
    }
}
