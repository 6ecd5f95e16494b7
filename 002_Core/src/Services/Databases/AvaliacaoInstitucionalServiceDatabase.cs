/*
 * Keeps institutional evaluations in the local Realm database, each tied to a person through
 * ObjPessoa. The reads return a person's active evaluations, MarcarLido flags one as read, and
 * Sincronizar merges evaluations received from the server. Reading and receipt are both recorded
 * as ControleConteudoModel rows with the literal key 10 and status AguardandoEnvio, queued for
 * sending. The configuration repository is consulted only when marking as read: the responsible,
 * student and client codes then come from the selected profile's person.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Realms;

namespace Core.Services.Databases
{
    public class AvaliacaoInstitucionalServiceDatabase : IAvaliacaoInstitucionalRepository
    {
        #region [ LOCAL VAR ]

        /// <summary>
        /// Injected configuration source, read only by MarcarLido.
        /// </summary>
        public readonly IConfiguracaoRepository _configuracao;

        #endregion

        #region [ CTOR ]

        public AvaliacaoInstitucionalServiceDatabase(IConfiguracaoRepository configuracao)
        {
            _configuracao = configuracao;
        }

        #endregion

        #region [ IMPLEMENTATION ]

        /// <summary>
        /// Returns the person's active evaluations whose DtInicio to DtFim window contains the
        /// current instant, with both ends inclusive, ordered by description. DateTimeOffset
        /// compares instants, so comparing UtcNow with stored offsets needs no conversion. A window
        /// ending exactly now still matches.
        /// </summary>
        public IList<AvaliacaoInstitucionalModel> CarregarDados(PessoaModel pessoaModel)
        {
            var dtNow = DateTimeOffset.UtcNow;
            return RealmPlugin.Instance.GetRealm().All<AvaliacaoInstitucionalModel>()
               .Where(a => a.ObjPessoa == pessoaModel)
               .Where(a => a.SnAtivo == true)
               .Where(a => a.DtInicio <= dtNow)
               .Where(a => a.DtFim >= dtNow)
               .OrderBy(a => a.DsAvaliacao)
               .ToList();
        }

        /// <summary>
        /// An evaluation is identified by person, evaluation code, subject, class and class stage
        /// together. An inactive match yields null.
        /// </summary>
        public AvaliacaoInstitucionalModel CarregarPorId(PessoaModel pessoaModel, int cdTurma, int cdTurmaEtapa, int cdDisciplina, int cdAvaliacao)
        {
            return RealmPlugin.Instance.GetRealm().All<AvaliacaoInstitucionalModel>()
                .Where(a => a.ObjPessoa == pessoaModel)
                .Where(a => a.CdAvaliacao == cdAvaliacao)
                .Where(a => a.SnAtivo == true)
                .Where(a => a.CdDisciplina == cdDisciplina)
                .Where(a => a.CdTurma == cdTurma)
                .Where(a => a.CdTurmaEtapa == cdTurmaEtapa)
                .FirstOrDefault();
        }

        /// <summary>
        /// Marks the matching active evaluation as read and queues one read record. If nothing
        /// matches, nothing is written.
        /// </summary>
        public void MarcarLido(PessoaModel pessoaModel, int cdTurma, int cdTurmaEtapa, int cdDisciplina, int cdAvaliacao)
        {
            var temp = RealmPlugin.Instance.GetRealm();
            var avaliacaoModel = temp.All<AvaliacaoInstitucionalModel>()
               .Where(a => a.ObjPessoa == pessoaModel)
               .Where(a => a.CdAvaliacao == cdAvaliacao)
               .Where(a => a.SnAtivo == true)
               .Where(a => a.CdDisciplina == cdDisciplina)
               .Where(a => a.CdTurma == cdTurma)
                .Where(a => a.CdTurmaEtapa == cdTurmaEtapa)
               .FirstOrDefault();

            if (avaliacaoModel == null)
                return;

            // The read flag and the control record are written in one transaction.
            temp.Write(() =>
            {
                var dt = DateTimeOffset.Now;
                avaliacaoModel.SnLido = true;
                avaliacaoModel.DtLido = dt;
                temp.Add(avaliacaoModel);

                // Marca avaliação como lida.
                var configuracaoModel = _configuracao.Carregar();
                // Leaving the callback here still commits the read flag set above. Only the
                // control record is skipped when the configuration, the selected profile or the
                // profile's person is missing.
                if (configuracaoModel == null || configuracaoModel.ObjPerfilSelecionado == null || configuracaoModel.ObjPerfilSelecionado.ObjPessoa == null)
                    return;
                // The record's person and client codes come from the selected profile, not from
                // the evaluation's ObjPessoa. The content code is the cdAvaliacao argument.
                var controleConteudoModel = new ControleConteudoModel
                {
                    Id = Guid.NewGuid().ToString(),
                    CdChave = 10,
                    CdConteudo = cdAvaliacao,
                    CdResponsavel = configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdResponsavel,
                    CdAluno = configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdPessoa,
                    CdCliente = configuracaoModel.ObjPerfilSelecionado.ObjPessoa.ObjCliente.CdCliente,
                    DtLido = dt,
                    DtControle = dt,
                    CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                };
                temp.Add(controleConteudoModel);
            });
        }

        /// <summary>
        /// Merges server evaluations in one asynchronous write. An item is skipped when its
        /// subject, class stage or class code is missing, or when its CdPessoa matches no local
        /// PessoaModel. Stored evaluations missing from the list stay unchanged.
        /// </summary>
        public async Task Sincronizar(IList<AvaliacaoInstitucional> avaliacoesInstitucionais)
        {
            var temp = RealmPlugin.Instance.GetRealm();
            await temp.WriteAsync((tempRealm) =>
            {
                var dt = DateTimeOffset.Now;
                foreach (var avaliacao in avaliacoesInstitucionais)
                {
                    if (avaliacao.CdDisciplina.HasValue
                        && avaliacao.CdTurmaEtapa.HasValue
                        && avaliacao.CdTurma.HasValue)
                    {
                        // The query is narrowed in two steps: first by class stage, subject and
                        // class, then by person and evaluation code once the person is known.
                        // There is no SnAtivo filter, so inactive rows are reused rather than
                        // duplicated.
                        var avaliacaoModel = tempRealm.All<AvaliacaoInstitucionalModel>()
                                                        .Where(a => a.CdTurmaEtapa == avaliacao.CdTurmaEtapa.Value)
                                                        .Where(a => a.CdDisciplina == avaliacao.CdDisciplina.Value)
                                                        .Where(a => a.CdTurma == avaliacao.CdTurma.Value);
                                            

                        // Find looks the person up by primary key and returns null when that
                        // person isn't stored locally.
                        PessoaModel pessoaModel = tempRealm.Find<PessoaModel>(avaliacao.CdPessoa);
                        if(pessoaModel != null)
                        {
                            avaliacaoModel = avaliacaoModel.Where(a => a.ObjPessoa == pessoaModel)
                                                           .Where(a => a.CdAvaliacao == avaliacao.CdAvaliacao);
                                                          

                            var avaliacaoInstitucionalModel = avaliacaoModel.FirstOrDefault();
                            if (avaliacaoInstitucionalModel == null)
                            {
                                // New evaluations receive their key fields and person only here.
                                // The fields below are refreshed on every sync.
                                avaliacaoInstitucionalModel = new AvaliacaoInstitucionalModel();
                                avaliacaoInstitucionalModel.CdAvaliacao = avaliacao.CdAvaliacao;
                                avaliacaoInstitucionalModel.CdTurmaEtapa = avaliacao.CdTurmaEtapa.Value;
                                avaliacaoInstitucionalModel.CdTurma = avaliacao.CdTurma.Value;
                                avaliacaoInstitucionalModel.CdDisciplina = avaliacao.CdDisciplina.Value;
                                avaliacaoInstitucionalModel.ObjPessoa = pessoaModel;
                            }

                            avaliacaoInstitucionalModel.DsLink = avaliacao.DsLink;
                            avaliacaoInstitucionalModel.DsAvaliacao = avaliacao.DsAvaliacao;

                            avaliacaoInstitucionalModel.DtInicio = avaliacao.DtInicio;
                            avaliacaoInstitucionalModel.DtFim = avaliacao.DtFim;
                            avaliacaoInstitucionalModel.NrStatus = avaliacao.NrStatus;
                            avaliacaoInstitucionalModel.DsStatus = avaliacao.DsStatus;
                            avaliacaoInstitucionalModel.SnAtivo = avaliacao.SnAtivo;
                            // A receipt record is queued only when neither the server nor the device
                            // has a receipt date, matching the lesson sync.
                            if (avaliacao.DtRecebido == null && avaliacaoInstitucionalModel.DtRecebido == null)
                            {
                                // Trace: on the first sync, both dates are null, so this date is
                                // set and one record is queued. On later syncs, while the server
                                // date stays null, the local date is present and nothing more is
                                // queued.
                                avaliacaoInstitucionalModel.DtRecebido = dt;

                                // Marca avaliação como recebida.
                                var controleConteudoModel = new ControleConteudoModel
                                {
                                    Id = Guid.NewGuid().ToString(),
                                    CdChave = 10,
                                    CdConteudo = avaliacaoInstitucionalModel.CdAvaliacao,
                                    CdResponsavel = avaliacaoInstitucionalModel.ObjPessoa.CdResponsavel,
                                    CdAluno = avaliacaoInstitucionalModel.ObjPessoa.CdPessoa,
                                    CdCliente = avaliacaoInstitucionalModel.ObjPessoa.ObjCliente.CdCliente,
                                    DtRecebido = dt,
                                    DtControle = dt,
                                    CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                                };
                                tempRealm.Add(controleConteudoModel);
                            }
                            else if (avaliacao.DtRecebido != null)
                            {
                                avaliacaoInstitucionalModel.DtRecebido = avaliacao.DtRecebido;
                            }

                            // Read state always follows the server. A null DtLido clears SnLido
                            // even after a local MarcarLido.
                            avaliacaoInstitucionalModel.DtLido = avaliacao.DtLido;
                            avaliacaoInstitucionalModel.SnLido = avaliacao.DtLido != null;

                            tempRealm.Add(avaliacaoInstitucionalModel);
                        }
                    }
                }
            });
        }
        #endregion
    }
}
