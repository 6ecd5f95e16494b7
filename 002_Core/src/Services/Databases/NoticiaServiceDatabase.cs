/*
 * Reads news items from the local Realm, marks them read and merges server news into the store. A
 * news item can be stored once per person, so CdNoticia alone does not identify a record, and
 * lookups narrow by person when one is given. Reading an item and first receiving a personal item
 * each add a ControleConteudoModel record with status AguardandoEnvio, stamped with the same time
 * as the change it reports.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class NoticiaServiceDatabase : INoticiaRepository
    {
        /// <summary>
        /// Supplies the selected profile whose person is recorded as reader in MarcarLido.
        /// </summary>
        public readonly IConfiguracaoRepository _configuracao;

        public NoticiaServiceDatabase(IConfiguracaoRepository configuracao)
        {
            _configuracao = configuracao;
        }

        /// <summary>
        /// Returns the active news items of all clients and persons, newest DtNoticia first.
        /// </summary>
        public IList<NoticiaModel> CarregarDados()
        {
            return RealmPlugin.Instance.GetRealm()
                                      .All<NoticiaModel>()
                                      .Where(n => n.SnAtivo == true)
                                      .OrderByDescending(n => n.DtNoticia)
                                      .ToList();
        }

        /// <summary>
        /// Returns one client's active items, newest first. Without a person, the items of every
        /// person of that client are included, along with those that have no person.
        /// </summary>
        public IList<NoticiaModel> CarregarDados(ClienteModel clienteModel, PessoaModel pessoaModel = null)
        {
            var noticias = RealmPlugin.Instance.GetRealm()
                                               .All<NoticiaModel>()
                                               .Where(n => n.ObjCliente == clienteModel)
                                               .Where(n => n.SnAtivo == true);
            if (pessoaModel != null)
            {
                noticias = noticias.Where(n => n.ObjPessoa == pessoaModel);
            }

            noticias = noticias.OrderByDescending(n => n.DtNoticia);
            return noticias.ToList();
        }

        /// <summary>
        /// Looks up an item by CdNoticia without checking SnAtivo. Without a person, any stored
        /// copy with that id may be returned, because FirstOrDefault takes whichever one the query
        /// yields first.
        /// </summary>
        public NoticiaModel CarregarPorId(int id, PessoaModel pessoaModel = null)
        {
            var noticias = RealmPlugin.Instance.GetRealm()
                                               .All<NoticiaModel>()
                                               .Where(n => n.CdNoticia == id);
            if (pessoaModel != null)
            {
                noticias = noticias.Where(n => n.ObjPessoa == pessoaModel);
            }

            return noticias.FirstOrDefault();
        }

        /// <summary>
        /// Marks one person's copy of a news item as read. Nothing happens if that copy is not
        /// stored.
        /// </summary>
        public void MarcarLido(int id, PessoaModel pessoaModel)
        {
            var tempRealm = RealmPlugin.Instance.GetRealm();

            var noticiaModel = tempRealm.All<NoticiaModel>()
                                        .Where(n => n.CdNoticia == id)
                                        .Where(n => n.ObjPessoa == pessoaModel)
                                        .FirstOrDefault();

            if (noticiaModel == null)
                return;

            // The read flag and time are set inside the write transaction because managed Realm
            // objects can only be changed there.
            tempRealm.Write(() =>
            {
                var dateTime = DateTimeOffset.Now;
                noticiaModel.SnLido = true;
                noticiaModel.DtLido = dateTime;

                tempRealm.Add(noticiaModel, update: false);

                // Without a selected profile person, the read mark is still kept but no tracking
                // record is made. Returning from the lambda ends the transaction normally.
                var configuracaoModel = _configuracao.Carregar();
                if (configuracaoModel == null || configuracaoModel.ObjPerfilSelecionado == null || configuracaoModel.ObjPerfilSelecionado.ObjPessoa == null)
                {
                    return;
                }

                // The tracking record names the selected profile's person, not pessoaModel. It
                // reuses one timestamp for DtLido and DtControle, so both match the item's DtLido.
                var controleConteudo = new ControleConteudoModel
                {
                    Id = Guid.NewGuid().ToString(),
                    CdChave = (int)Core.Enums.OrigemConteudoEnum.Noticia,
                    CdConteudo = id,
                    CdResponsavel = configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdResponsavel,
                    CdAluno = configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdPessoa,
                    CdCliente = configuracaoModel.ObjPerfilSelecionado.ObjPessoa.ObjCliente.CdCliente,
                    DtLido = dateTime,
                    DtControle = dateTime,
                    CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                };

                tempRealm.Add(controleConteudo, update: false);
            });
        }

        /// <summary>
        /// Merges server news in one asynchronous write, using one timestamp for the whole batch. A
        /// CdPessoa with no stored person leaves pessoaModel null, so the lookup uses the id alone
        /// and a newly created record gets no person.
        /// </summary>
        public async Task Sincronizar(IList<Noticia> noticias)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                var dateTime = DateTimeOffset.Now;
                foreach (var noticia in noticias)
                {
                    PessoaModel pessoaModel = null;
                    if (noticia.CdPessoa != null)
                    {
                        pessoaModel = tempRealm.Find<PessoaModel>(noticia.CdPessoa);
                    }

                    var noticiaModel = tempRealm.All<NoticiaModel>()
                                                .Where(n => n.CdNoticia == noticia.CdNoticia);


                    if (pessoaModel != null)
                    {
                        noticiaModel = noticiaModel.Where(n => n.ObjPessoa == pessoaModel);
                    }

                    var noticiaModelRealm = noticiaModel.FirstOrDefault();

                    if (noticiaModelRealm == null)
                    {
                        noticiaModelRealm = new NoticiaModel();
                        noticiaModelRealm.CdNoticia = noticia.CdNoticia;
                        noticiaModelRealm.ObjPessoa = pessoaModel;
                    }

                    noticiaModelRealm.ObjCliente = tempRealm.Find<ClienteModel>(noticia.CdCliente);
                    noticiaModelRealm.DsTitulo = noticia.DsTitulo;
                    noticiaModelRealm.DtNoticia = noticia.DtNoticia;
                    noticiaModelRealm.DsLinkImagem = noticia.DsLinkImagem;
                    noticiaModelRealm.MeDescricao = noticia.MeDescricao;
                    noticiaModelRealm.SnAtivo = noticia.SnAtivo;

                    // Items without a person only get their content refreshed. Receipt and read
                    // state are tracked for personal items only.
                    if (noticiaModelRealm.ObjPessoa == null)
                    {
                        tempRealm.Add(noticiaModelRealm, update: false);
                    }
                    else
                    {
                        // Notícia chegou no app
                        if (!noticia.DtRecebido.HasValue && noticiaModelRealm.DtRecebido == default(DateTimeOffset))
                        {
                            // Receipt is reported once. Only when neither the server nor the
                            // stored copy has DtRecebido is it set to now and a tracking record
                            // queued. Example: server null and stored default adds a record;
                            // server null and stored set keeps the stored value; server set copies
                            // the server value and adds no record.
                            noticiaModelRealm.DtRecebido = dateTime;
                            var controleConteudo = new ControleConteudoModel
                            {
                                Id = Guid.NewGuid().ToString(),
                                CdChave = (int)Core.Enums.OrigemConteudoEnum.Noticia,
                                CdConteudo = noticiaModelRealm.CdNoticia,
                                CdResponsavel = noticiaModelRealm.ObjPessoa.CdResponsavel,
                                CdAluno = noticiaModelRealm.ObjPessoa.CdPessoa,
                                CdCliente = noticiaModelRealm.ObjPessoa.ObjCliente.CdCliente,
                                DtRecebido = dateTime,
                                DtControle = dateTime,
                                CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                            };

                            tempRealm.Add(controleConteudo, update: false);
                        }
                        else if (noticia.DtRecebido.HasValue)
                        {
                            noticiaModelRealm.DtRecebido = noticia.DtRecebido.Value;
                        }

                        // Read state follows the server, so a null DtLido clears both SnLido and
                        // DtLido on the stored copy.
                        noticiaModelRealm.DtLido = noticia.DtLido;
                        noticiaModelRealm.SnLido = noticia.DtLido.HasValue;
                        tempRealm.Add(noticiaModelRealm, update: false);
                    }
                }
            });
        }
    }
}
