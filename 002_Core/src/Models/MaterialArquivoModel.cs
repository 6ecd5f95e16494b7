/*
 * Realm-persisted file entry attached to a MaterialApoioModel through ObjMaterialApoio, holding a
 * link, a file name and download state.
 */
using Realms;

namespace Core.Models
{
    public class MaterialArquivoModel : RealmObject
    {
        /// <summary>
        /// PrimaryKey makes CdMaterialArquivo unique among stored objects, so adding a second
        /// object with an existing value fails unless it is added with update enabled.
        /// </summary>
        [PrimaryKey]
        public int CdMaterialArquivo
        {
            get;
            set;
        }

        public MaterialApoioModel ObjMaterialApoio
        {
            get;
            set;
        }

        public string DsLink
        {
            get;
            set;
        }

        public string DsNomeArquivo
        {
            get;
            set;
        }

        public string DownloadId
        {
            get;
            set;
        }

        /// <summary>
        /// SnBaixado and SnBaixando are independent flags that nothing here keeps mutually
        /// exclusive.
        /// </summary>
        public bool SnBaixado
        {
            get;
            set;
        }

        public bool SnBaixando
        {
            get;
            set;
        }
    }
}
