/*
 * Reads and writes exam records (ProvaModel) in the local Realm database, taking the realm from
 * RealmPlugin.Instance on each call. The two single-exam loaders find an active exam, wrap it in a
 * ProvaDTO and hide its grade when the release rule says so. The list and count methods return raw
 * models filtered by enrolment, class stage and subject. MarcarLido and Sincronizar update the
 * models and queue ControleConteudoModel receipts with status AguardandoEnvio: key 11 carries
 * CdProva, and key 1 carries CdFiProva when the exam has one.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Helpers;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Realms;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class ProvaServiceDatabase : IProvaRepository
    {
        /// <summary>
        /// Looks up the exam by enrolment and exam code, copies it into a ProvaDTO and then applies
        /// the grade-hiding rule, so callers never see a grade that is not yet released.
        /// </summary>
        public ProvaDTO CarregarPorId(int cdMatricula, int cdProva, System.DateTimeOffset dtComparacao)
        {
            // Only the first active exam for this enrolment is used; when none matches, null is
            // returned.
            var provaModel = RealmPlugin.Instance.GetRealm().All<ProvaModel>().Where(p => p.CdMatricula == cdMatricula).Where(p => p.CdProva == cdProva).Where(p => p.SnAtivo == true).FirstOrDefault();
            if (provaModel == null)
            {
                return null;
            }

            ProvaDTO dto = new ProvaDTO(provaModel);

            // For example, with SnLiberaNotasAposFimEtapa true and dtComparacao earlier than
            // DtLiberacaoMp, the rule says hide, and the DTO has its grade removed before it is
            // returned.
            if (VerificarSeDeveEsconderNotaProva(provaModel, dtComparacao))
            {
                dto.EsconderNotaProva();
            }

            return dto;
        }

        /// <summary>
        /// Filters on CdFiProva and SnAtivo only, with no enrolment filter, so the first active
        /// exam carrying that code is returned whatever its enrolment; null when none matches.
        /// </summary>
        public ProvaDTO CarregarPorFiProva(int cdFiProva, System.DateTimeOffset dtComparacao)
        {
            var provaModel = RealmPlugin.Instance.GetRealm().All<ProvaModel>().Where(p => p.CdFiProva == cdFiProva).Where(p => p.SnAtivo == true).FirstOrDefault();
            if (provaModel == null)
            {
                return null;
            }

            ProvaDTO dto = new ProvaDTO(provaModel);

            if (VerificarSeDeveEsconderNotaProva(provaModel, dtComparacao))
            {
            dto.EsconderNotaProva();
            }

            return dto;
        }

        /// <summary>
        /// Negates the show rule, so both loaders can ask whether to hide.
        /// </summary>
        private bool VerificarSeDeveEsconderNotaProva(ProvaModel prova, System.DateTimeOffset dtComparacao)
        {
            return !VerificarSePodeMostrarNotaProva(prova, dtComparacao);
        }

        /// <summary>
        /// A grade can be shown when the exam does not hold grades until the stage ends, or when
        /// DateTimeOffsetHelper.IsMaiorOuIgual holds for dtComparacao against DtLiberacaoMp; with
        /// the flag false the release date is never consulted.
        /// </summary>
        private bool VerificarSePodeMostrarNotaProva(ProvaModel prova, System.DateTimeOffset dtComparacao)
        {
            return !VerificarSeDeveLiberarNotaAposFimEtapa(prova)
                || DateTimeOffsetHelper.Instance.IsMaiorOuIgual(dtComparacao, prova.DtLiberacaoMp);
        }

        /// <summary>
        /// Reads the per-exam flag that makes the release date matter.
        /// </summary>
        private bool VerificarSeDeveLiberarNotaAposFimEtapa(ProvaModel prova)
        {
            return prova.SnLiberaNotasAposFimEtapa;
        }


        /// <summary>
        /// Returns live models, not DTOs, sorted by DtProva ascending, so the grade-hiding rule
        /// used by the loaders is not applied here.
        /// </summary>
        public IList<ProvaModel> CarregarProvas(int cdMatricula, int cdTurmaEtapa, int cdDisciplina)
        {
            return RealmPlugin.Instance.GetRealm().All<ProvaModel>().Where(p => p.CdMatricula == cdMatricula).Where(p => p.CdTurmaEtapa == cdTurmaEtapa).Where(p => p.CdDisciplina == cdDisciplina).Where(p => p.SnAtivo == true).OrderBy(p => p.DtProva).ToList();
        }

        /// <summary>
        /// Counts active exams in the same scope as CarregarProvas whose SnLido is still false;
        /// zero when there are none.
        /// </summary>
        public int CarregarTotalNaoLido(int cdMatricula, int cdTurmaEtapa, int cdDisciplina)
        {
            return RealmPlugin.Instance.GetRealm().All<ProvaModel>().Where(p => p.CdMatricula == cdMatricula).Where(p => p.CdTurmaEtapa == cdTurmaEtapa).Where(p => p.CdDisciplina == cdDisciplina).Where(p => p.SnAtivo == true).Where(p => p.SnLido == false).Count();
        }

        /// <summary>
        /// Does nothing when no active exam matches, so no receipt is queued for unknown or
        /// inactive exams.
        /// </summary>
        public void MarcarLido(int cdMatricula, int cdProva)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            var model = realm.All<ProvaModel>().Where(p => p.CdMatricula == cdMatricula).Where(p => p.CdProva == cdProva).Where(p => p.SnAtivo == true).FirstOrDefault();

            if (model == null)
            {
                return;
            }

            // The read flags and both receipts are written in one transaction, so they are
            // committed together or not at all.
            realm.Write(() =>
            {
                // A single timestamp is shared by DtLido on the exam and by DtLido and DtControle
                // on every receipt.
                var now = System.DateTimeOffset.Now;

                model.SnLido = true;
                model.DtLido = now;
                realm.Add(model, update: false);

                realm.Add(new ControleConteudoModel
                {
                    Id = System.Guid.NewGuid().ToString(),
                    CdChave = 11,
                    CdConteudo = model.CdProva,
                    CdResponsavel = model.CdResponsavel,
                    CdAluno = model.CdPessoa,
                    CdCliente = model.CdCliente,
                    DtLido = now,
                    DtControle = now,
                    CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                }, update: false);

                // This return leaves only the write lambda, so the read flags and the key-11
                // receipt are still committed; the key-1 receipt is added only when CdFiProva has
                // a value.
                if (!model.CdFiProva.HasValue)
                {
                    return;
                }

                realm.Add(new ControleConteudoModel
                {
                    Id = System.Guid.NewGuid().ToString(),
                    CdChave = 1,
                    CdConteudo = model.CdFiProva.Value,
                    CdResponsavel = model.CdResponsavel,
                    CdAluno = model.CdPessoa,
                    CdCliente = model.CdCliente,
                    DtLido = now,
                    DtControle = now,
                    CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                }, update: false);
            });
        }

        /// <summary>
        /// Merges the whole server list inside one asynchronous write transaction, and all new
        /// received dates share one timestamp.
        /// </summary>
        public async Task Sincronizar(IList<Prova> provas)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                var now = System.DateTimeOffset.Now;

                foreach (Prova prova in provas)
                {
                    // Local and server exams are matched on CdProva plus CdMatricula, whatever
                    // their SnAtivo, so inactive local rows are updated rather than duplicated. A
                    // new model is created when there is no match.
                    var provaExists = tempRealm.All<ProvaModel>().Where(p => p.CdProva == prova.CdProva).Where(p => p.CdMatricula == prova.CdMatricula).FirstOrDefault();

                    if (provaExists == null)
                    {
                        provaExists = new ProvaModel
                        {
                            CdProva = prova.CdProva,
                            CdMatricula = prova.CdMatricula
                        };
                    }

                    // Server values overwrite the local ones, including SnAtivo, so an exam
                    // deactivated on the server stops appearing in the active-only queries.
                    provaExists.CdPessoa = prova.CdPessoa;
                    provaExists.CdResponsavel = prova.CdResponsavel;
                    provaExists.CdCliente = prova.CdCliente;
                    provaExists.CdTurmaEtapa = prova.CdTurmaEtapa;
                    provaExists.NrEtapa = prova.NrEtapa;
                    provaExists.CdDisciplina = prova.CdDisciplina;
                    provaExists.CdFiProva = prova.CdFiProva;
                    provaExists.DsProva = prova.DsProva;
                    provaExists.VlNota = prova.VlNota;
                    provaExists.DtProva = prova.DtProva;
                    provaExists.DsCurso = prova.DsCurso;
                    provaExists.DsTurma = prova.DsTurma;
                    provaExists.DsDisciplina = prova.DsDisciplina;
                    provaExists.DsProfessor = prova.DsProfessor;
                    provaExists.DsEtapaDescricao = prova.DsEtapaDescricao;
                    provaExists.DtLiberacaoMp = prova.DtLiberacaoMp;
                    provaExists.SnLiberaNotasAposFimEtapa = prova.SnLiberaNotasAposFimEtapa;
                    provaExists.SnAtivo = prova.SnAtivo;

                    // The receipt is queued only when neither the server nor the device has a
                    // received date yet; a date from the server is copied.
                    if (!prova.DtRecebido.HasValue && provaExists.DtRecebido == default(System.DateTimeOffset))
                    {
                        // Example: server DtRecebido null and local DtRecebido still default means
                        // the exam is stamped now and receipts are queued. A second sync then
                        // finds the local date set and queues nothing.
                        provaExists.DtRecebido = now;

                        tempRealm.Add(new ControleConteudoModel
                        {
                            Id = System.Guid.NewGuid().ToString(),
                            CdChave = 11,
                            CdConteudo = prova.CdProva,
                            CdResponsavel = prova.CdResponsavel,
                            CdAluno = prova.CdPessoa,
                            CdCliente = prova.CdCliente,
                            DtRecebido = now,
                            DtControle = now,
                            CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                        }, update: false);

                        // The key-1 receipt mirrors the key-11 one but carries CdFiProva, matching
                        // the pair queued by MarcarLido.
                        if (prova.CdFiProva.HasValue)
                        {
                            tempRealm.Add(new ControleConteudoModel
                            {
                                Id = System.Guid.NewGuid().ToString(),
                                CdChave = 1,
                                CdConteudo = prova.CdFiProva.Value,
                                CdResponsavel = prova.CdResponsavel,
                                CdAluno = prova.CdPessoa,
                                CdCliente = prova.CdCliente,
                                DtRecebido = now,
                                DtControle = now,
                                CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                            }, update: false);
                        }
                    }
                    else if (prova.DtRecebido.HasValue)
                    {
                        // With a server date present, it replaces the local one and no receipt is
                        // queued.
                        provaExists.DtRecebido = prova.DtRecebido.Value;
                    }

                    // Read state always follows the server, so when prova.DtLido is null the exam
                    // becomes unread, even if it was marked read locally.
                    provaExists.DtLido = prova.DtLido;
                    provaExists.SnLido = prova.DtLido.HasValue;
                    tempRealm.Add(provaExists, update: false);
                }
            });
        }
    }
}
