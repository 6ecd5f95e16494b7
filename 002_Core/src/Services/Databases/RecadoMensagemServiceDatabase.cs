/*
 * Stores and reads chat message records in the local Realm database, getting the realm from
 * RealmPlugin.Instance on every call. Salvar creates an outgoing reply in status Inclusao, and
 * CarregarMensagens leaves that reply out until SalvarStatus moves it to another status.
 * MarcarLido flags unread view messages that carry a CdRecadoRobo and queues one
 * ControleConteudoModel per message with status AguardandoEnvio. Attachment downloads are tracked
 * through IdDownload: SalvarIdDownload sets it, CarregarArquivoPorIdDownload finds the message by
 * it, and FinalizarDownload or the reset methods clear it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;

namespace Core.Services.Databases
{
    public class RecadoMensagemServiceDatabase : IRecadoMensagemRepository
    {
        /// <summary>
        /// Returns the first message whose CdRecadoRobo equals the argument, or null; messages
        /// created by Salvar have a null CdRecadoRobo and are never found here.
        /// </summary>
        public RecadoMensagemModel CarregarPorCdRecadoRobo(int cdRecadoRobo) =>
            RealmPlugin
                .Instance
                .GetRealm()
                .All<RecadoMensagemModel>()
                .Where(rm => rm.CdRecadoRobo == cdRecadoRobo)
                .FirstOrDefault();

        /// <summary>
        /// Lists the active messages of one chat in ascending DtRecado order, skipping those still
        /// in status Inclusao, such as replies saved by Salvar before their status changes.
        /// </summary>
        public IList<RecadoMensagemModel> CarregarMensagens(RecadoChatModel recadoChatModel) =>
            RealmPlugin
                .Instance
                .GetRealm()
                .All<RecadoMensagemModel>()
                .Where(rm => rm.ObjRecadoChat == recadoChatModel)
                .Where(rm => rm.NrStatus != (int)RecadoEnum.Status.Inclusao)
                .Where(rm => rm.SnAtivo == true)
                .OrderBy(rm => rm.DtRecado)
                .ToList();

        public RecadoMensagemModel CarregarPorId(string id) => RealmPlugin.Instance.GetRealm().Find<RecadoMensagemModel>(id);

        /// <summary>
        /// Creates a reply in the chat with key cdRecadoChat. The chat must exist, because a null
        /// lookup throws when its reply fields are read, and Write then rolls the transaction back.
        /// </summary>
        public RecadoMensagemModel Salvar(string meRecado, string cdRecadoChat)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            RecadoMensagemModel recadoMensagemModel = null;

            realm.Write(() =>
            {
                var recadoChatModel = realm.Find<RecadoChatModel>(cdRecadoChat);

                // Origin and responsible both take the chat's CdPessoaOrigemResposta, the key is a
                // fresh GUID string, and the message starts as a Resposta in status Inclusao with
                // no CdRecadoRobo.
                recadoMensagemModel = new RecadoMensagemModel()
                {
                    CdRecado = Guid.NewGuid().ToString(),
                    CdRecadoRobo = null,
                    CdPessoaOrigem = recadoChatModel.CdPessoaOrigemResposta,
                    CdPessoaDestino = recadoChatModel.CdPessoaDestinoResposta,
                    DtRecado = DateTimeOffset.Now,
                    DsTitulo = null,
                    MeRecado = meRecado,
                    SnSolicitaConfirmacao = false,
                    DtPrazoAutorizacao = null,
                    ObjRecadoCategoria = null,
                    SnAtivo = true,
                    DtRecebido = null,
                    DtLido = null,
                    CdResponsavel = recadoChatModel.CdPessoaOrigemResposta,
                    NrTipo = (int)RecadoEnum.Tipo.Resposta,
                    ObjRecadoChat = recadoChatModel,
                    NrStatus = (int)RecadoEnum.Status.Inclusao,
                    SnMobile = true
                };

                realm.Add(recadoMensagemModel, update: false);
            });

            return recadoMensagemModel;
        }

        /// <summary>
        /// Sets NrStatus on the message with that key; an unknown key returns without writing
        /// anything.
        /// </summary>
        public void SalvarStatus(string codigo, int nrStatus)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            var recadoMensagemModel = realm.Find<RecadoMensagemModel>(codigo);

            if (recadoMensagemModel is null)
                return;

            // The found object is managed, so the assignment inside Write is persisted when the
            // transaction commits.
            realm.Write(() =>
            {
                recadoMensagemModel.NrStatus = nrStatus;

                realm.Add(recadoMensagemModel, update: false);
            });
        }

        /// <summary>
        /// Marks as read the active, unread Visualizacao messages of one chat that are addressed to
        /// cdAluno with the given responsible, and queues one read event for each marked message.
        /// </summary>
        public void MarcarLido(RecadoChatModel recadoChatModel, int cdResponsavel, int cdAluno)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            var recados =
                realm
                    .All<RecadoMensagemModel>()
                    .Where(rm => rm.ObjRecadoChat == recadoChatModel)
                    .Where(rm => rm.CdResponsavel == cdResponsavel)
                    .Where(rm => rm.CdPessoaDestino == cdAluno)
                    .Where(rm => rm.NrTipo == (int)RecadoEnum.Tipo.Visualizacao)
                    .Where(rm => rm.SnAtivo == true)
                    .Where(rm => rm.SnLido == false)
                    .ToList();

            // With nothing to mark, returning here avoids opening an empty write transaction.
            if (recados.Count == 0)
                return;

            realm.Write(() =>
            {
                // One timestamp is shared by every message in this call and by their queued
                // events.
                var dataLido = DateTimeOffset.Now;

                foreach (var recado in recados)
                {
                    // Messages without a CdRecadoRobo stay unread and get no event, because the
                    // event takes that value as CdConteudo; this check also keeps the cast below
                    // from failing.
                    if (recado.CdRecadoRobo != null)
                    {
                        recado.SnLido = true;
                        recado.DtLido = dataLido;

                        realm.Add(recado, update: false);

                        // CdCliente falls back to 0 when the chat has no origin-destination rule
                        // or the rule has no client.
                        var controleConteudoModel = new ControleConteudoModel
                        {
                            Id = Guid.NewGuid().ToString(),
                            CdChave = (int)ControleConteudoEnum.Chave.Recado,
                            CdConteudo = (int)recado.CdRecadoRobo,
                            CdResponsavel = recado.CdResponsavel,
                            CdAluno = recado.CdPessoaDestino,
                            CdCliente = recado.ObjRecadoChat.ObjRecadoOrigemDestino?.ObjCliente?.CdCliente ?? 0,
                            DtLido = dataLido,
                            DtControle = dataLido,
                            CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                        };

                        realm.Add(controleConteudoModel, update: false);
                    }
                }
            });
        }

        /// <summary>
        /// Finds the message whose download runs under that IdDownload; after FinalizarDownload or
        /// a reset clears the field, the same id returns null.
        /// </summary>
        public RecadoMensagemModel CarregarArquivoPorIdDownload(string idDownload) =>
            RealmPlugin
                .Instance
                .GetRealm()
                .All<RecadoMensagemModel>()
                .Where(rm => rm.IdDownload == idDownload)
                .FirstOrDefault();

        public void SalvarIdDownload(string id, string idDownload)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            var recadoMensagem = realm.Find<RecadoMensagemModel>(id);

            if (recadoMensagem is null)
                return;

            realm.Write(() =>
            {
                recadoMensagem.IdDownload = idDownload;

                realm.Add(recadoMensagem, update: false);
            });
        }

        /// <summary>
        /// Ends a download: SnBaixado becomes true and IdDownload is cleared, so the id no longer
        /// finds the message. An unknown key is ignored.
        /// </summary>
        public void FinalizarDownload(string id)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            var recadoMensagem = realm.Find<RecadoMensagemModel>(id);

            if (recadoMensagem is null)
                return;

            realm.Write(() =>
            {
                recadoMensagem.SnBaixado = true;
                recadoMensagem.IdDownload = null;

                realm.Add(recadoMensagem, update: false);
            });
        }

        /// <summary>
        /// Undoes a download for one message by setting SnBaixado to false and clearing IdDownload;
        /// an unknown key is ignored.
        /// </summary>
        public void ResetarArquivoBaixado(string id)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            var recadoMensagem = realm.Find<RecadoMensagemModel>(id);

            if (recadoMensagem is null)
                return;

            realm.Write(() =>
            {
                recadoMensagem.SnBaixado = false;
                recadoMensagem.IdDownload = null;

                realm.Add(recadoMensagem, update: false);
            });
        }

        /// <summary>
        /// Applies the same reset to every message with SnAnexo true in one asynchronous write; the
        /// query runs on tempRealm, the instance passed to the callback.
        /// </summary>
        public async Task ResetarArquivosBaixados()
        {
            await
                RealmPlugin
                    .Instance
                    .GetRealm()
                    .WriteAsync(tempRealm =>
                    {
                        // ToList takes a fixed list of the matches before the loop starts changing
                        // them.
                        foreach (var recadoMensagem in tempRealm.All<RecadoMensagemModel>().Where(r => r.SnAnexo == true).ToList())
                        {
                            recadoMensagem.SnBaixado = false;
                            recadoMensagem.IdDownload = null;

                            tempRealm.Add(recadoMensagem, update: false);
                        }
                    });
        }
    }
}
