/*
 * Contract for chat messages: a list per chat, saving text or a status, lookups by several keys,
 * marking read per guardian and student, and file tracking through download ids.
 */
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IRecadoMensagemRepository
    {
        IList<RecadoMensagemModel> CarregarMensagens(RecadoChatModel recadoChatModel);

        RecadoMensagemModel Salvar(string meRecado, string cdRecadoChat);

        void SalvarStatus(string codigo, int nrStatus);

        RecadoMensagemModel CarregarPorId(string id);

        RecadoMensagemModel CarregarPorCdRecadoRobo(int cdRecadoRobo);

        void MarcarLido(RecadoChatModel recadoChatModel, int cdResponsavel, int cdAluno);

        /// <summary>
        /// For file tracking, a download id is stored against a message id and can be looked up; a
        /// download can then be finished or reset, one at a time or all together.
        /// </summary>
        RecadoMensagemModel CarregarArquivoPorIdDownload(string idDownload);

        void SalvarIdDownload(string id, string idDownload);

        void FinalizarDownload(string id);

        void ResetarArquivoBaixado(string id);

        Task ResetarArquivosBaixados();
    }
}
