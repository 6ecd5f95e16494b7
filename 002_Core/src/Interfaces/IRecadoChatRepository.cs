/*
 * Contract for message chats: a list per guardian and student, lookup by string id, updating the
 * last message and its time, marking read, and async sync.
 */
using Core.DTOs.Api;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IRecadoChatRepository
    {
        IList<RecadoChatModel> CarregarChats(int cdResponsavel, int cdAluno);

        RecadoChatModel CarregarPorId(string id);

        void Atualizar(DateTimeOffset dtRecado, string meRecado, string cdRecadoChat);

        void MarcarLido(string cdRecadoChat);

        Task Sincronizar(IList<RecadoChat> recadoChats);
    }
}
