/*
 * Stores a message as a Realm object keyed by a string code, with sender and recipient codes,
 * timestamps, read and receipt state, attachment metadata and links to a category and a chat
 * record. Two members are not saved with it: a download-state object that notifies listeners only
 * when it actually changes, and the message time shown in local time.
 */
using System;
using Core.DTOs;
using Realms;

namespace Core.Models
{
    public class RecadoMensagemModel : RealmObject
    {
        private DownloadAnexoRecadoDTO _downloadAnexo;

        [PrimaryKey]
        public string CdRecado { get; set; }
        public int? CdRecadoRobo { get; set; }
        public int CdPessoaOrigem { get; set; }
        public int CdPessoaDestino { get; set; }
        public DateTimeOffset DtRecado { get; set; }
        public string DsTitulo { get; set; }
        public string MeRecado { get; set; }
        public bool SnSolicitaConfirmacao { get; set; }
        public DateTimeOffset? DtPrazoAutorizacao { get; set; }
        public RecadoCategoriaModel ObjRecadoCategoria { get; set; }
        public bool SnAtivo { get; set; }
        public DateTimeOffset? DtRecebido { get; set; }
        public DateTimeOffset? DtLido { get; set; }
        public int CdResponsavel { get; set; }
        public int NrTipo { get; set; }
        public RecadoChatModel ObjRecadoChat { get; set; }
        public int NrStatus { get; set; }
        public bool SnMobile { get; set; }
        public bool SnLido { get; set; }
        public bool SnAnexo { get; set; }
        public string NmTituloAnexo { get; set; }
        public string NmArquivoAnexo { get; set; }
        public int? NrTamanhoAnexo { get; set; }
        public string IdDownload { get; set; }
        public bool SnBaixado { get; set; }

        /// <summary>
        /// Marked Ignored so Realm leaves it out of the stored schema; download state lives only on
        /// this in-memory instance.
        /// </summary>
        [Ignored]
        public DownloadAnexoRecadoDTO DownloadAnexo
        {
            get => _downloadAnexo;
            set
            {
                // Returning early on an equal value prevents a change event when nothing changed.
                if (Equals(_downloadAnexo, value))
                    return;

                _downloadAnexo = value;
                RaisePropertyChanged(nameof(DownloadAnexo));
            }
        }

        /// <summary>
        /// Recomputed from DtRecado on every read and never stored, so it follows the device's
        /// current time zone.
        /// </summary>
        [Ignored]
        public DateTimeOffset DtRecadoLocal => DtRecado.ToLocalTime();
    }
}
