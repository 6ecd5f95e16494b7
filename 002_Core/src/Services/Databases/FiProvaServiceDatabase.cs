/*
 * Keeps a student's exam results in the local Realm store and tracks when they are received and
 * read. Reads filter by discipline, person, stage number and the active flag. MarcarLido adds a
 * control record with key 1, waiting to be sent, when a result is read locally, and Sincronizar
 * adds one when a result is first received. Each record holds the person, guardian and client
 * codes and is written in the same transaction as the change to the result. MarcarLido takes the
 * selected profile from the injected configuration repository.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Realms;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class FiProvaServiceDatabase : IFiProvaRepository
    {
        private readonly IConfiguracaoRepository _configuracao;

        public FiProvaServiceDatabase(IConfiguracaoRepository configuracao)
        {
            _configuracao = configuracao;
        }

        public FiProvaModel CarregarPorId(int id)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            return realm.Find<FiProvaModel>(id);
        }

        /// <summary>
        /// Matches on the stage number of turmaEtapaModel rather than on the class, and sorts by
        /// exam date.
        /// </summary>
        public IList<FiProvaModel> CarregarPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            return RealmPlugin.Instance.GetRealm().All<FiProvaModel>().Where(fp => fp.ObjDisciplina == disciplinaModel).Where(fp => fp.ObjPessoa == pessoaModel).Where(fp => fp.NrEtapa == turmaEtapaModel.NrEtapa).Where(fp => fp.SnAtivo == true).OrderBy(fp => fp.DtProva).ToList();
        }

        /// <summary>
        /// Same filter as CarregarPorTurmaDisciplinaPessoa plus SnLido false;
        /// CarregarDisciplinaBoletim turns a count of zero into SnLido true.
        /// </summary>
        public int CarregarTotalNaoLidoPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            return RealmPlugin.Instance.GetRealm().All<FiProvaModel>().Where(fp => fp.ObjDisciplina == disciplinaModel).Where(fp => fp.ObjPessoa == pessoaModel).Where(fp => fp.NrEtapa == turmaEtapaModel.NrEtapa).Where(fp => fp.SnAtivo == true).Where(fp => fp.SnLido == false).Count();
        }

        /// <summary>
        /// An unknown id returns without writing anything. Each call adds a new control record with
        /// a new Guid, even when the result was already read.
        /// </summary>
        public void MarcarLido(int id)
        {
            Realm realm = RealmPlugin.Instance.GetRealm();
            var fiProvaModel = realm.Find<FiProvaModel>(id);
            if (fiProvaModel == null)
            {
                return;
            }

            realm.Write(() => {

                // One timestamp serves as DtLido on the result and as DtLido and DtControle on the
                // control record, so all three agree.
                var agora = System.DateTimeOffset.Now;

                fiProvaModel.SnLido = true;
                fiProvaModel.DtLido = agora;
                realm.Add(fiProvaModel, update: false);

                var configuracao = _configuracao.Carregar();
                // A control record is written only when a profile with a person and the person's
                // client is selected, since the client is dereferenced.
                if (configuracao != null && configuracao.ObjPerfilSelecionado != null && configuracao.ObjPerfilSelecionado.ObjPessoa != null && configuracao.ObjPerfilSelecionado.ObjPessoa.ObjCliente != null)
                {
                    var controleConteudoModel = new ControleConteudoModel
                    {
                        Id = System.Guid.NewGuid().ToString(),
                        CdChave = 1,
                        CdConteudo = id,
                        CdResponsavel = configuracao.ObjPerfilSelecionado.ObjPessoa.CdResponsavel,
                        CdAluno = configuracao.ObjPerfilSelecionado.ObjPessoa.CdPessoa,
                        CdCliente = configuracao.ObjPerfilSelecionado.ObjPessoa.ObjCliente.CdCliente,
                        DtLido = agora,
                        DtControle = agora,
                        CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                    };
                    realm.Add(controleConteudoModel, update: false);
                }
            });
        }

        /// <summary>
        /// Upserts results by CdFiProva in one write transaction. The class, discipline and person
        /// links are resolved in tempRealm and stay null when those rows are not yet stored.
        /// </summary>
        public async Task Sincronizar(IList<ProvasAluno> fiProvas)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync((tempRealm) => {

                var agora = System.DateTimeOffset.Now;

                foreach (var fiProva in fiProvas)
                {
                    var model = tempRealm.Find<FiProvaModel>(fiProva.CdFiProva);
                    if (model == null)
                    {
                        model = new FiProvaModel();
                        model.CdFiProva = fiProva.CdFiProva;
                    }
                    model.ObjTurma = tempRealm.Find<TurmaModel>(fiProva.CdTurma);
                    model.ObjDisciplina = tempRealm.Find<DisciplinaModel>(fiProva.CdDisciplina);
                    model.ObjPessoa = tempRealm.Find<PessoaModel>(fiProva.CdPessoa);
                    model.DsProfessor = fiProva.DsProfessor;
                    model.NrProva = fiProva.NrProva;
                    model.DtProva = fiProva.DtProva;
                    model.DsProva = fiProva.DsProva;
                    model.NrEtapa = fiProva.NrEtapa;
                    model.VlNota = fiProva.VlNota;
                    model.SnAtivo = fiProva.SnAtivo;

                    // A missing receive date from the server and locally means this is the first
                    // time the device has seen the result. It is stamped now and logged once in a
                    // control record. This dereferences ObjPessoa and its client, so the person
                    // must already be synced locally.
                    if (!fiProva.DtRecebido.HasValue && model.DtRecebido == default(System.DateTimeOffset))
                    {
                        model.DtRecebido = agora;

                        var controleConteudoModel = new ControleConteudoModel
                        {
                            Id = System.Guid.NewGuid().ToString(),
                            CdChave = 1,
                            CdConteudo = model.CdFiProva,
                            CdResponsavel = model.ObjPessoa.CdResponsavel,
                            CdAluno = model.ObjPessoa.CdPessoa,
                            CdCliente = model.ObjPessoa.ObjCliente.CdCliente,
                            DtRecebido = agora,
                            DtControle = agora,
                            CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                        };
                        tempRealm.Add(controleConteudoModel, update: false);
                    }
                    else if (fiProva.DtRecebido.HasValue)
                    {
                        model.DtRecebido = fiProva.DtRecebido.Value;
                    }

                    // The read state follows the server alone: SnLido is true exactly when the
                    // server sent DtLido, so a result marked read locally without a server DtLido
                    // becomes unread again.
                    model.DtLido = fiProva.DtLido;
                    model.SnLido = fiProva.DtLido.HasValue;

                    tempRealm.Add(model, update: false);
                }
            });
        }
    }
}
