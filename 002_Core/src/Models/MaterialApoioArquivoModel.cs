/*
 * Defines a Realm-stored record of a file: its related codes, link and name, and the DownloadId,
 * SnBaixado and SnBaixando fields kept with it.
 */
using Realms;

namespace Core.Models
{
    public class MaterialApoioArquivoModel: RealmObject
    {
        /// <summary>
        /// There is no primary key, so Realm can hold several objects with the same
        /// CdMaterialApoioArquivo.
        /// </summary>
        public int CdMaterialApoioArquivo { get; set; }
        public int CdMaterialApoio { get; set; }
        public int CdDisciplina { get; set; }
        public string DsLink { get; set; }
        public string DsNomeArquivo { get; set; }
        public int CdTurma { get; set; }
        public int CdTurmaMatricula { get; set; }
        public int CdMatricula { get; set; }
        public bool SnAtivo { get; set; }

        public string DownloadId { get; set; }
        public bool SnBaixado { get; set; }
        public bool SnBaixando { get; set; }
    }
}
