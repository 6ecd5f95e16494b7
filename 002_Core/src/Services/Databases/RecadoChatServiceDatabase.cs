/*
 * Keeps message threads (RecadoChatModel) and their messages (RecadoMensagemModel) in the local
 * Realm database. Sincronizar merges server threads by their four origin and destination person
 * and group codes, giving new threads a local GUID key. It then merges each message, matching
 * device-sent ones by CdRecadoOrigem and others by CdRecadoRobo. For Visualizacao messages it
 * stamps a received date and queues a ControleConteudoModel receipt when none exists. The
 * remaining methods load threads, or edit one thread found by its local key CdRecadoChat.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class RecadoChatServiceDatabase : IRecadoChatRepository
    {
        /// <summary>
        /// Returns active threads whose origin person is either the guardian or the student, newest
        /// DtRecado first.
        /// </summary>
        public IList<RecadoChatModel> CarregarChats(int cdResponsavel, int cdAluno)
        {
            return RealmPlugin.Instance.GetRealm().All<RecadoChatModel>()
                .Where(rc => rc.CdPessoaOrigemResposta == cdResponsavel || rc.CdPessoaOrigemResposta == cdAluno)
                .Where(rc => rc.SnAtivo == true)
                .OrderByDescending(r => r.DtRecado).ToList();
        }

        public async Task Sincronizar(IList<RecadoChat> recadoChats)
        {
            // All threads and messages are merged in one asynchronous write transaction, and every
            // receipt in a run shares one timestamp.
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                var now = DateTimeOffset.Now;

                foreach (RecadoChat recadoChat in recadoChats)
                {
                    // A thread is identified by origin and destination persons and groups
                    // together; the first local match is reused and updated.
                    RecadoChatModel recadoChatExists = tempRealm.All<RecadoChatModel>().Where(r => r.CdPessoaOrigemResposta == recadoChat.CdPessoaOrigemResposta)
                        .Where(r => r.CdPessoaDestinoResposta == recadoChat.CdPessoaDestinoResposta)
                        .Where(r => r.CdGrupoOrigemResposta == recadoChat.CdGrupoOrigemResposta)
                        .Where(r => r.CdGrupoDestinoResposta == recadoChat.CdGrupoDestinoResposta)
                        .FirstOrDefault();

                    if (recadoChatExists == null)
                    {
                        // The key is generated on the device, so CarregarPorId, Atualizar and
                        // MarcarLido must be given this local key, not a server code.
                        recadoChatExists = new RecadoChatModel
                        {
                            CdRecadoChat = Guid.NewGuid().ToString(),
                            CdPessoaOrigemResposta = recadoChat.CdPessoaOrigemResposta,
                            CdPessoaDestinoResposta = recadoChat.CdPessoaDestinoResposta,
                            CdGrupoOrigemResposta = recadoChat.CdGrupoOrigemResposta,
                            CdGrupoDestinoResposta = recadoChat.CdGrupoDestinoResposta,
                        };
                    }

                    // The link is null when that origin/destination record is not stored locally.
                    // The receipt below then carries client 0.
                    recadoChatExists.ObjRecadoOrigemDestino = tempRealm.Find<RecadoOrigemDestinoModel>(recadoChat.CdOrigemDestino);
                    recadoChatExists.CdGrupo = recadoChat.CdGrupo;
                    recadoChatExists.DsPapelOrigem = recadoChat.DsPapelOrigem;
                    recadoChatExists.DsPapelDestino = recadoChat.DsPapelDestino;
                    recadoChatExists.DsPessoa = recadoChat.DsPessoa;
                    recadoChatExists.DtRecado = recadoChat.DtRecado;
                    recadoChatExists.MeRecado = recadoChat.MeRecado;
                    recadoChatExists.SnAtivo = recadoChat.SnAtivo;
                    recadoChatExists.SnAnexo = recadoChat.SnAnexo;

                    // A thread counts as read when none of its active Visualizacao messages lacks
                    // DtLido. For example, three such messages with one DtLido null give SnLido
                    // false, and a thread with no such messages gives true.
                    var countMsgNaoLida = recadoChat.RecadoMensagens.Where(rm => rm.NrTipo == (int)RecadoEnum.Tipo.Visualizacao).Where(rm => rm.SnAtivo).Where(rm => rm.DtLido == null).Count();
                    recadoChatExists.SnLido = (countMsgNaoLida == 0);
                    tempRealm.Add(recadoChatExists, update: false);

                    foreach (RecadoMensagen recadoMensagem in recadoChat.RecadoMensagens)
                    {
                        RecadoMensagemModel recadoMensagemExists = null;

                        // Device-sent messages are matched by their origin code against the local
                        // CdRecado, and others by CdRecadoRobo, both also by origin and
                        // destination person.
                        if (recadoMensagem.SnMobile)
                        {
                            recadoMensagemExists = tempRealm.All<RecadoMensagemModel>().Where(r => r.CdRecado == recadoMensagem.CdRecadoOrigem).Where(r => r.CdPessoaOrigem == recadoMensagem.CdPessoaOrigem).Where(r => r.CdPessoaDestino == recadoMensagem.CdPessoaDestino).FirstOrDefault();
                        }
                        else
                        {
                            recadoMensagemExists = tempRealm.All<RecadoMensagemModel>().Where(r => r.CdRecadoRobo == recadoMensagem.CdRecadoRobo).Where(r => r.CdPessoaOrigem == recadoMensagem.CdPessoaOrigem).Where(r => r.CdPessoaDestino == recadoMensagem.CdPessoaDestino).FirstOrDefault();
                        }                            

                        if (recadoMensagemExists == null)
                        {
                            // A device-sent message keeps CdRecadoOrigem as its key, so the next
                            // sync finds it again by that code; other messages get a new GUID.
                            recadoMensagemExists = new RecadoMensagemModel
                            {
                                CdRecado = recadoMensagem.SnMobile ? recadoMensagem.CdRecadoOrigem : Guid.NewGuid().ToString(),
                                CdRecadoRobo = recadoMensagem.CdRecadoRobo,
                                CdPessoaOrigem = recadoMensagem.CdPessoaOrigem,
                                CdPessoaDestino = recadoMensagem.CdPessoaDestino,
                            };
                        }

                        recadoMensagemExists.DtRecado = recadoMensagem.DtRecado;
                        recadoMensagemExists.DsTitulo = recadoMensagem.DsTitulo;
                        recadoMensagemExists.MeRecado = recadoMensagem.MeRecado;
                        recadoMensagemExists.SnSolicitaConfirmacao = recadoMensagem.SnSolicitaConfirmacao;
                        recadoMensagemExists.DtPrazoAutorizacao = recadoMensagem.DtPrazoAutorizacao;
                        // The category link is null when that category is not stored locally.
                        recadoMensagemExists.ObjRecadoCategoria = tempRealm.Find<RecadoCategoriaModel>(recadoMensagem.CdCategoria);
                        recadoMensagemExists.SnAtivo = recadoMensagem.SnAtivo;
                        // A null server received date keeps the date already held on the device.
                        recadoMensagemExists.DtRecebido = recadoMensagem.DtRecebido ?? recadoMensagemExists.DtRecebido;
                        recadoMensagemExists.DtLido = recadoMensagem.DtLido;
                        recadoMensagemExists.CdResponsavel = recadoMensagem.CdResponsavel;
                        recadoMensagemExists.NrTipo = recadoMensagem.NrTipo;
                        // Linking the message to its thread is needed before the receipt below,
                        // whose client code is read through this link.
                        recadoMensagemExists.ObjRecadoChat = recadoChatExists;
                        // Every merged message is given NrStatus 2, whatever value it held before.
                        recadoMensagemExists.NrStatus = 2;
                        recadoMensagemExists.SnAnexo = recadoMensagem.SnAnexo;
                        recadoMensagemExists.NmTituloAnexo = recadoMensagem.NmTituloAnexo;
                        recadoMensagemExists.NmArquivoAnexo = recadoMensagem.NmArquivoAnexo;
                        recadoMensagemExists.NrTamanhoAnexo = recadoMensagem.NrTamanhoAnexo;
                        tempRealm.Add(recadoMensagemExists, update: false);

                        // Receipts and read state are kept only for type 2 messages. Other types
                        // keep the DtRecebido and DtLido values copied above. A received date
                        // already stamped on the device is kept until the server has one.
                        if (recadoMensagem.NrTipo == (int)RecadoEnum.Tipo.Visualizacao)
                        {
                            if (!recadoMensagemExists.DtRecebido.HasValue)
                            {
                                // Only messages with a CdRecadoRobo get a stamp and a receipt,
                                // because the receipt's CdConteudo is taken from that code.
                                if (recadoMensagemExists.CdRecadoRobo.HasValue)
                                {
                                    recadoMensagemExists.DtRecebido = now;

                                    tempRealm.Add(new ControleConteudoModel
                                    {
                                        Id = Guid.NewGuid().ToString(),
                                        CdChave = (int)ControleConteudoEnum.Chave.Recado,
                                        CdConteudo = recadoMensagemExists.CdRecadoRobo.Value,
                                        CdResponsavel = recadoMensagemExists.CdResponsavel,
                                        CdAluno = recadoMensagemExists.CdPessoaDestino,
                                        CdCliente = recadoMensagemExists.ObjRecadoChat.ObjRecadoOrigemDestino?.ObjCliente?.CdCliente ?? 0,
                                        DtRecebido = now,
                                        DtControle = now,
                                        CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                                    }, update: false);
                                }
                            }

                            // SnLido is derived from the server DtLido, so a message read locally
                            // becomes unread again when the server has no read date.
                            recadoMensagemExists.DtLido = recadoMensagem.DtLido;
                            recadoMensagemExists.SnLido = recadoMensagem.DtLido.HasValue;
                            tempRealm.Add(recadoMensagemExists, update: false);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Primary-key lookup; returns null when the key is not stored.
        /// </summary>
        public RecadoChatModel CarregarPorId(string id)
        {
            return RealmPlugin.Instance.GetRealm().Find<RecadoChatModel>(id);
        }

        /// <summary>
        /// Replaces the date and text shown for the thread; does nothing when the key is not found.
        /// </summary>
        public void Atualizar(System.DateTimeOffset dtRecado, string meRecado, string cdRecadoChat)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var model = realm.Find<RecadoChatModel>(cdRecadoChat);

            if (model == null)
            {
                return;
            }

            realm.Write(() =>
            {
                model.DtRecado = dtRecado;
                model.MeRecado = meRecado;
                realm.Add(model, update: false);
            });
        }

        /// <summary>
        /// Sets only the thread flag: its messages are unchanged and no receipt is queued. The next
        /// Sincronizar recomputes SnLido from the server messages and can set it back to false.
        /// </summary>
        public void MarcarLido(string cdRecadoChat)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var model = realm.Find<RecadoChatModel>(cdRecadoChat);

            if (model == null)
            {
                return;
            }

            realm.Write(() =>
            {
                model.SnLido = true;
                realm.Add(model, update: false);
            });
        }
    }
}
