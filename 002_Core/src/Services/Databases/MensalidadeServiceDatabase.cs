/*
 * Manages monthly fee records in the local Realm store. CarregarDados turns a person's active fees
 * into DTOs built with a comparison date and splits them into a pending group and a settled group.
 * MarcarLido, SalvarInstrucao and SalvarLinhaDigitavel each update one stored fee by id and do
 * nothing when the id is unknown. Sincronizar upserts server fees by primary key and queues a
 * received receipt the first time a fee arrives without a server receipt date. Only MarcarLido
 * reads the injected configuration repository, using it to find the selected profile's person for
 * the read receipt.
 */
using Core.Constants;
using Core.DTOs;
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
    public class MensalidadeServiceDatabase : IMensalidadeRepository
    {
        private readonly IConfiguracaoRepository _configuracao;

        public MensalidadeServiceDatabase(IConfiguracaoRepository configuracao)
        {
            _configuracao = configuracao;
        }

        public MensalidadeModel CarregaPorId(int id)
        {
            return RealmPlugin.Instance.GetRealm().Find<MensalidadeModel>(id);
        }

        /// <summary>
        /// The DTO's original situation decides the group: pending-payment and reserved fees go
        /// first, sorted by earliest due date, and every other situation goes second, sorted by
        /// latest due date. For example, pending fees due on the 20th and the 5th are listed 5th
        /// then 20th, while paid fees due on the 5th and the 20th are listed 20th then 5th. Both
        /// groups are always returned, even when empty, with the pending group first.
        /// </summary>
        public IList<GrupoMensalidadeDTO> CarregarDados(PessoaModel pessoaModel, DateTimeOffset dtComparacao)
        {
            // This descending sort only sets the order in which DTOs are built, because each group
            // is sorted again below.
            var list = RealmPlugin.Instance.GetRealm()
                                .All<MensalidadeModel>()
                                .Where(m => m.ObjPessoa == pessoaModel)
                                .Where(m => m.SnAtivo == true)
                                .OrderByDescending(m => m.DtVencimento)
                                .ToList();

            var listMensalidades = new List<MensalidadeDTO>();

            foreach (var mensalidade in list)
            {
                // dtComparacao is passed unchanged to every DTO, and this method compares no dates
                // itself.
                listMensalidades.Add(new MensalidadeDTO(mensalidade, dtComparacao));
            }

            var listPendentes = listMensalidades
                                    .Where(x => x.DsSituacaoOriginalMensalidade == SituacaoMensalidadeConstant.PagamentoPendente ||
                                            x.DsSituacaoOriginalMensalidade == SituacaoMensalidadeConstant.MensalidadeReservada)
                                    .OrderBy(m => m.DtVencimento)
                                    .ToList();

            var listBaixadas = listMensalidades
                                    .Where(x => x.DsSituacaoOriginalMensalidade != SituacaoMensalidadeConstant.PagamentoPendente &&
                                            x.DsSituacaoOriginalMensalidade != SituacaoMensalidadeConstant.MensalidadeReservada)
                                    .OrderByDescending(m => m.DtVencimento)
                                    .ToList();


            return new List<GrupoMensalidadeDTO>()
            {
                new GrupoMensalidadeDTO("Títulos Pendentes", listPendentes),
                new GrupoMensalidadeDTO("Títulos Baixados", listBaixadas),
            };
        }

        public void MarcarLido(int id)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var mensalidade = realm.Find<MensalidadeModel>(id);

            if (mensalidade == null)
            {
                return;
            }

            // The read flag and date are saved first. When no selected profile or person is
            // configured, the return below leaves only the lambda, so the transaction still
            // commits the read mark without a control record.
            realm.Write(() =>
            {
                var dtLido = DateTimeOffset.Now;

                mensalidade.SnLido = true;

                mensalidade.DtLido = dtLido;

                realm.Add(mensalidade, update: false);

                var config = _configuracao.Carregar();

                if (config == null || config.ObjPerfilSelecionado == null || config.ObjPerfilSelecionado.ObjPessoa == null)
                {
                    return;
                }

                // Unlike Sincronizar, this receipt takes the responsible, student and client codes
                // from the selected profile's person rather than from the fee's linked person. The
                // client code is read through that person's ObjCliente.
                var controle = new ControleConteudoModel()
                {
                    Id = Guid.NewGuid().ToString(),
                    CdChave = (int)ChaveControleEnum.Mensalidade,
                    CdConteudo = id,
                    CdResponsavel = config.ObjPerfilSelecionado.ObjPessoa.CdResponsavel,
                    CdAluno = config.ObjPerfilSelecionado.ObjPessoa.CdPessoa,
                    CdCliente = config.ObjPerfilSelecionado.ObjPessoa.ObjCliente.CdCliente,
                    DtLido = dtLido,
                    DtControle = dtLido,
                    CdStatusSincronizacao = (int)StatusServidorEnum.Aguardando
                };

                realm.Add(controle);

            });
        }

        /// <summary>
        /// The instruction text is stored on this device only, and the next Sincronizar replaces
        /// DsInstrucao with the server's value.
        /// </summary>
        public void SalvarInstrucao(int id, string dsInstrucao)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var mensalidade = realm.Find<MensalidadeModel>(id);

            if (mensalidade == null)
            {
                return;
            }

            realm.Write(() =>
            {
                mensalidade.DsInstrucao = dsInstrucao;

                realm.Add(mensalidade, update: false);
            });
        }

        /// <summary>
        /// The line is saved in DsCodigoBarra, the same field Sincronizar overwrites from the
        /// server, so a locally saved line lasts only until the next sync.
        /// </summary>
        public void SalvarLinhaDigitavel(int id, string dsLinhaDigitavel)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var mensalidade = realm.Find<MensalidadeModel>(id);

            if (mensalidade == null)
            {
                return;
            }

            realm.Write(() =>
            {
                mensalidade.DsCodigoBarra = dsLinhaDigitavel;

                realm.Add(mensalidade, update: false);
            });
        }

        public async Task Sincronizar(IList<Mensalidade> mensalidades)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                var dtRecebido = DateTimeOffset.Now;

                foreach (var item in mensalidades)
                {
                    // The lookup uses the primary key CdMensalidade: an existing fee is updated in
                    // place inside the transaction, and an unknown code starts a new object.
                    var mensalidade = tempRealm.Find<MensalidadeModel>(item.CdMensalidade);

                    if (mensalidade == null)
                    {
                        mensalidade = new MensalidadeModel();
                        mensalidade.CdMensalidade = item.CdMensalidade;
                    }

                    // A person who is not stored yet leaves ObjPessoa null. The receipt below
                    // reads ObjPessoa and its client, so the person must be stored before a fee
                    // without a received date is synced.
                    mensalidade.ObjPessoa = tempRealm.Find<PessoaModel>(item.CdPessoa);
                    mensalidade.DsSituacaoMensalidade = item.DsSituacaoMensalidade;
                    mensalidade.NrParcela = item.NrParcela;
                    mensalidade.VlMensalidade = item.VlMensalidade;
                    mensalidade.DtVencimento = item.DtVencimento;
                    mensalidade.DsCodigoBarra = item.DsCodigoBarra;
                    mensalidade.DsDescricao = item.DsDescricao;
                    mensalidade.SnDescontoCondicional = item.SnDescontoCondicional;
                    mensalidade.DsInstrucao = item.DsInstrucao;
                    mensalidade.SnAtivo = item.SnAtivo;
                    mensalidade.SnPago = item.SnPago;
                    mensalidade.DsLinkPix = item.DsLinkPix;


                    // Receipt queued only when neither the server nor the device has a received
                    // date yet, using the person's responsible and client codes.
                    if (item.DtRecebido == null && mensalidade.DtRecebido == default(DateTimeOffset))
                    {
                        mensalidade.DtRecebido = dtRecebido;

                        var controle = new ControleConteudoModel()
                        {
                            Id = Guid.NewGuid().ToString(),
                            CdChave = (int)ChaveControleEnum.Mensalidade,
                            CdConteudo = mensalidade.CdMensalidade,
                            CdResponsavel = mensalidade.ObjPessoa.CdResponsavel,
                            CdAluno = mensalidade.ObjPessoa.CdPessoa,
                            CdCliente = mensalidade.ObjPessoa.ObjCliente.CdCliente,
                            DtRecebido = dtRecebido,
                            DtControle = dtRecebido,
                            CdStatusSincronizacao = (int)StatusServidorEnum.Aguardando
                        };

                        tempRealm.Add(controle);
                    }
                    else if (item.DtRecebido != null)
                    {
                        mensalidade.DtRecebido = item.DtRecebido.Value;
                    }


                    mensalidade.DtLido = item.DtLido;
                    // As with averages, SnLido mirrors the server, so a fee marked with MarcarLido
                    // but sent back without DtLido becomes unread again.
                    mensalidade.SnLido = item.DtLido != null;


                    //Insert ou Update
                    tempRealm.Add(mensalidade, update: false);
                }

            });
        }


    }
}
