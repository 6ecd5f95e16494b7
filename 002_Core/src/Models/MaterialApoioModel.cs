/*
 * Realm-persisted material record that stores its own integer identifiers and descriptive strings
 * next to timestamps and boolean flags, so one stored object can be shown without joining other
 * objects. It has no PrimaryKey attribute, so Realm does not enforce uniqueness on CdMaterialApoio
 * or any other field. MaterialArquivoModel objects point back to it through ObjMaterialApoio.
 */
using System;
using Realms;

namespace Core.Models
{
    public class MaterialApoioModel : RealmObject
    {
        public int CdDisciplina
        {
            get;
            set;
        }

        public string DsCurso
        {
            get;
            set;
        }

        public string DsTurma
        {
            get;
            set;
        }

        public string DsDisciplina
        {
            get;
            set;
        }

        public int CdTurma
        {
            get;
            set;
        }

        public int CdTurmaMatricula
        {
            get;
            set;
        }

        public int CdMatricula
        {
            get;
            set;
        }

        public int CdPessoa
        {
            get;
            set;
        }

        public int CdResponsavel
        {
            get;
            set;
        }

        public int CdCliente
        {
            get;
            set;
        }

        public bool SnDisciplinaForaTurmaMatricula
        {
            get;
            set;
        }

        public int CdMaterialApoio
        {
            get;
            set;
        }

        public string DsTitulo
        {
            get;
            set;
        }

        public string MeDescricao
        {
            get;
            set;
        }

        public string DsProfessor
        {
            get;
            set;
        }

        public string DsLinkMaterial
        {
            get;
            set;
        }

        /// <summary>
        /// DtMaterial and DtRecebido are non-nullable, so an object that never had them assigned
        /// holds default(DateTimeOffset) rather than an absent value.
        /// </summary>
        public DateTimeOffset DtMaterial
        {
            get;
            set;
        }

        public DateTimeOffset DtRecebido
        {
            get;
            set;
        }

        /// <summary>
        /// DtLido is nullable, so "never set" stays distinguishable here, unlike the two dates
        /// above.
        /// </summary>
        public DateTimeOffset? DtLido
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing in this class links SnLido to DtLido, so setting one leaves the other unchanged.
        /// </summary>
        public bool SnLido
        {
            get;
            set;
        }

        public bool SnAtivo
        {
            get;
            set;
        }
    }
}
