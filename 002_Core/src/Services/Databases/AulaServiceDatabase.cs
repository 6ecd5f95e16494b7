/*
 * Keeps lessons (AulaModel) in the local Realm database. The read methods query the active lessons
 * of one enrollment, MarcarLido flags one lesson as read, and Sincronizar merges lessons received
 * from the server. Both writing methods also queue ControleConteudoModel records with status
 * AguardandoEnvio: one for the lesson, plus one for its attendance entry when CdAulaAluno is set.
 * These records let read and receipt events be sent back later. Every method gets its realm from
 * RealmPlugin.Instance, and only the two writing methods open transactions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.DTOs.Api;
using Core.DTOs.Api.EnfileiradorRequest;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Realms;

namespace Core.Services.Databases
{
    /// <summary>
    /// Classe responsável por realizar o gerenciamento das aulas do aplicativo.
    /// </summary>
    public class AulaServiceDatabase : IAulaRepository
    {
        public AulaServiceDatabase()
        {
        }

        /// <summary>
        /// Returns the active lessons of one enrollment, class stage and subject, newest DtAula
        /// first. ToList materializes the result, and an empty list means nothing matched.
        /// </summary>
        public IList<AulaModel> CarregarAulas(int cdMatricula, int cdTurmaEtapa, int cdDisciplina)
        {
            return RealmPlugin.Instance.GetRealm().All<AulaModel>()
                .Where(a => a.CdMatricula == cdMatricula)
                .Where(a => a.CdTurmaEtapa == cdTurmaEtapa)
                .Where(a => a.CdDisciplina == cdDisciplina)
                .Where(a => a.SnAtivo == true)
                .OrderByDescending(a => a.DtAula)
                .ToList();
        }

        /// <summary>
        /// Finds the active lesson that carries this attendance code. Returns null when nothing
        /// matches or the matching lesson is inactive.
        /// </summary>
        public AulaModel CarregarPorAulaAluno(int cdAulaAluno)
        {
            return RealmPlugin.Instance.GetRealm().All<AulaModel>()
                .Where(p => p.CdAulaAluno == cdAulaAluno)
                .Where(p => p.SnAtivo == true)
                .FirstOrDefault();
        }

        /// <summary>
        /// Finds a lesson by enrollment and lesson code and ignores inactive rows, returning null
        /// when absent. MarcarLido applies the same three filters.
        /// </summary>
        public AulaModel CarregarPorId(int cdMatricula, int cdAula)
        {
            return RealmPlugin.Instance.GetRealm().All<AulaModel>()
                .Where(p => p.CdMatricula == cdMatricula)
                .Where(p => p.CdAula == cdAula)
                .Where(p => p.SnAtivo == true)
                .FirstOrDefault();
        }

        /// <summary>
        /// Counts the active lessons of the enrollment, stage and subject whose SnLido is false.
        /// For example, three active lessons with one already read gives 2.
        /// </summary>
        public int CarregarTotalNaoLido(int cdMatricula, int cdTurmaEtapa, int cdDisciplina)
        {
            return RealmPlugin.Instance.GetRealm().All<AulaModel>()
                .Where(p => p.CdMatricula == cdMatricula)
                .Where(p => p.CdTurmaEtapa == cdTurmaEtapa)
                .Where(p => p.CdDisciplina == cdDisciplina)
                .Where(p => p.SnAtivo == true)
                .Where(p => p.SnLido == false)
                .Count();
        }

        /// <summary>
        /// Marks one lesson as read on the device and queues the matching control records. When no
        /// active lesson matches, nothing is written.
        /// </summary>
        public void MarcarLido(int cdMatricula, int cdAula)
        {
            var temp = RealmPlugin.Instance.GetRealm();
            var aula = temp.All<AulaModel>()
                .Where(p => p.CdMatricula == cdMatricula)
                .Where(p => p.CdAula == cdAula)
                .Where(p => p.SnAtivo == true)
                .FirstOrDefault();

            if (aula == null)
                return;

            // The flag update and the control records share one transaction, so they are saved
            // together or not at all.
            temp.Write(() =>
            {
                // One timestamp is shared by DtLido and every control record of this call, so all
                // of them carry the same instant.
                var dt = DateTimeOffset.Now;

                aula.SnLido = true;
                aula.DtLido = dt;
                temp.Add(aula);

                // Marca aula como lida.
                var controleConteudoModel = new ControleConteudoModel
                {
                    Id = Guid.NewGuid().ToString(),
                    CdChave = 13,
                    CdConteudo = aula.CdAula,
                    CdResponsavel = aula.CdResponsavel,
                    CdAluno = aula.CdPessoa,
                    CdCliente = aula.CdCliente,
                    DtLido = dt,
                    DtControle = dt,
                    CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                };
                temp.Add(controleConteudoModel);

                // Marca a frequência da aula como lida.
                if (aula.CdAulaAluno.HasValue)
                {
                    // This second record points at the attendance entry (AULA_ALUNO key, with
                    // CdAulaAluno as content) instead of the lesson. It keeps the same person,
                    // client and dates.
                    controleConteudoModel = new ControleConteudoModel
                    {
                        Id = Guid.NewGuid().ToString(),
                        CdChave = (int)ControleConteudoCdChaveEnum.AULA_ALUNO,
                        CdConteudo = aula.CdAulaAluno.Value,
                        CdResponsavel = aula.CdResponsavel,
                        CdAluno = aula.CdPessoa,
                        CdCliente = aula.CdCliente,
                        DtLido = dt,
                        DtControle = dt,
                        CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                    };
                    temp.Add(controleConteudoModel);
                }
            });
        }

        /// <summary>
        /// Merges server lessons into the local database in one asynchronous write. Lessons are
        /// matched by lesson code plus enrollment, and stored lessons missing from the list are
        /// left as they are.
        /// </summary>
        public async Task Sincronizar(IList<Aula> aulas)
        {
            var temp = RealmPlugin.Instance.GetRealm();
            // The callback receives its own realm (tempRealm), and every query and add inside it
            // goes through that instance rather than temp.
            await temp.WriteAsync((tempRealm) =>
            {
                // A single sync time is the received date for every lesson that gets one during
                // this call.
                var dt = DateTimeOffset.Now;

                foreach (var aula in aulas)
                {
                    // The lookup has no SnAtivo filter. A lesson the server deactivated and later
                    // sends again therefore updates its existing row instead of creating a second
                    // one.
                    var aulaModel = tempRealm.All<AulaModel>()
                        .Where(p => p.CdAula == aula.CdAula)
                        .Where(p => p.CdMatricula == aula.CdMatricula)
                        .FirstOrDefault();

                    if (aulaModel == null)
                    {
                        // New lessons get their key fields only here. The fields below are copied
                        // on every sync, for new and existing rows alike.
                        aulaModel = new AulaModel();
                        aulaModel.CdAula = aula.CdAula;
                        aulaModel.CdMatricula = aula.CdMatricula;
                    }

                    aulaModel.CdTurmaEtapa = aula.CdTurmaEtapa;
                    aulaModel.NrEtapa = aula.NrEtapa;
                    aulaModel.CdDisciplina = aula.CdDisciplina;
                    aulaModel.CdPessoa = aula.CdPessoa;
                    aulaModel.CdResponsavel = aula.CdResponsavel;
                    aulaModel.CdCliente = aula.CdCliente;
                    aulaModel.CdAulaAluno = aula.CdAulaAluno;
                    aulaModel.DsConteudo = aula.DsConteudo;
                    aulaModel.DsFrequencia = aula.DsFrequencia;
                    aulaModel.DtAula = aula.DtAula;
                    aulaModel.DsCurso = aula.DsCurso;
                    aulaModel.DsTurma = aula.DsTurma;
                    aulaModel.DsDisciplina = aula.DsDisciplina;
                    aulaModel.DsProfessor = aula.DsProfessor;
                    aulaModel.DsEtapaDescricao = aula.DsEtapaDescricao;
                    // SnAtivo comes straight from the server, and every read method filters on it,
                    // so this is how the server hides lessons.
                    aulaModel.SnAtivo = aula.SnAtivo;

                    // The received mark is driven by the server copy: only items neither the server
                    // nor the device has a receipt date for get a local date and queued receipt
                    // records, once. When the server already has one, the local DtRecebido takes it.
                    if (aula.DtRecebido == null && aulaModel.DtRecebido == default(DateTimeOffset))
                    {
                        // Trace: on the first sync, both dates are empty, so this date is set and
                        // the records are queued. On a later sync, while the server still sends
                        // null, the local date is set, so neither branch runs and nothing is
                        // queued again.
                        aulaModel.DtRecebido = dt;

                        // Marca aula como recebida.
                        var controleConteudoModel = new ControleConteudoModel
                        {
                            Id = Guid.NewGuid().ToString(),
                            CdChave = 13,
                            CdConteudo = aula.CdAula,
                            CdResponsavel = aula.CdResponsavel,
                            CdAluno = aula.CdPessoa,
                            CdCliente = aula.CdCliente,
                            DtRecebido = dt,
                            DtControle = dt,
                            CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                        };
                        tempRealm.Add(controleConteudoModel);

                        // Marca a frequência da aula como recebida.
                        if (aula.CdAulaAluno.HasValue)
                        {
                            controleConteudoModel = new ControleConteudoModel
                            {
                                Id = Guid.NewGuid().ToString(),
                                CdChave = (int)ControleConteudoCdChaveEnum.AULA_ALUNO,
                                CdConteudo = aula.CdAulaAluno.Value,
                                CdResponsavel = aula.CdResponsavel,
                                CdAluno = aula.CdPessoa,
                                CdCliente = aula.CdCliente,
                                DtRecebido = dt,
                                DtControle = dt,
                                CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                            };
                            tempRealm.Add(controleConteudoModel);
                        }
                    }
                    else if (aula.DtRecebido != null)
                    {
                        aulaModel.DtRecebido = aula.DtRecebido.Value;
                    }

                    // Read state follows the server on every sync. A null server DtLido sets
                    // SnLido back to false even if MarcarLido had set it locally.
                    aulaModel.DtLido = aula.DtLido;
                    aulaModel.SnLido = aula.DtLido != null;

                    tempRealm.Add(aulaModel);
                }
            });
        }
    }
}
