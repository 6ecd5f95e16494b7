/*
 * Reads and syncs task records in the local Realm database. A task is identified by CdTarefa,
 * CdPessoa, CdTurma and CdDisciplina together rather than by a single key, and CarregarPorIds,
 * MarcarLido and Sincronizar all query on these four fields. MarcarLido and Sincronizar add
 * ControleConteudoModel events with status AguardandoEnvio, one for a read and one for a first
 * receipt. On each sync the server's read state overwrites the local flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;

namespace Core.Services.Databases
{
    public class TarefaServiceDatabase : ITarefaRepository
    {
        /// <summary>
        /// Returns the active task that matches all four codes, or null; an inactive match also
        /// yields null.
        /// </summary>
        public TarefaModel CarregarPorIds(int cdTarefa, int cdPessoa, int cdDisciplina, int cdTurma) =>
            RealmPlugin
                .Instance
                .GetRealm()
                .All<TarefaModel>()
                .Where(t => t.CdTarefa == cdTarefa)
                .Where(t => t.CdPessoa == cdPessoa)
                .Where(t => t.CdTurma == cdTurma)
                .Where(t => t.CdDisciplina == cdDisciplina)
                .Where(t => t.SnAtivo == true)
                .FirstOrDefault();

        /// <summary>
        /// Returns the active tasks of one matriculation whose DtPrazoEntrega lies within both
        /// filter bounds, inclusive, latest deadline first.
        /// </summary>
        public IList<TarefaModel> CarregarTarefas(int cdMatricula, FiltroTarefaPeriodoDTO filtroPeriodo) =>
            RealmPlugin
                .Instance
                .GetRealm()
                .All<TarefaModel>()
                .Where(r => r.CdMatricula == cdMatricula)
                .Where(r => r.SnAtivo == true)
                .Where(r => r.DtPrazoEntrega >= filtroPeriodo.DtInicioOffsetFirstTime)
                .Where(r => r.DtPrazoEntrega <= filtroPeriodo.DtFimOffsetLastTime)
                .OrderByDescending(r => r.DtPrazoEntrega)
                .ToList();

        /// <summary>
        /// Unlike CarregarPorIds, this lookup has no SnAtivo filter, so an inactive task is marked
        /// too. Each call queues another read event, even when the task was already read.
        /// </summary>
        public void MarcarLido(int cdTarefa, int cdPessoa, int cdDisciplina, int cdTurma)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            var tarefaModel = realm
                .All<TarefaModel>()
                .Where(t => t.CdTarefa == cdTarefa)
                .Where(t => t.CdPessoa == cdPessoa)
                .Where(t => t.CdTurma == cdTurma)
                .Where(t => t.CdDisciplina == cdDisciplina)
                .FirstOrDefault();

            // For an unknown combination of codes, nothing is written and no event is queued.
            if (tarefaModel is null)
                return;

            realm.Write(() =>
            {
                // The task and the event share this timestamp, so both record the same read time.
                var dataLido = DateTimeOffset.Now;

                tarefaModel.SnLido = true;
                tarefaModel.DtLido = dataLido;

                realm.Add(tarefaModel, update: false);

                var controleConteudoModel = new ControleConteudoModel
                {
                    Id = Guid.NewGuid().ToString(),
                    CdChave = (int)ControleConteudoEnum.Chave.Tarefa,
                    CdConteudo = tarefaModel.CdTarefa,
                    CdResponsavel = tarefaModel.CdResponsavel,
                    CdAluno = tarefaModel.CdPessoa,
                    CdCliente = tarefaModel.CdCliente,
                    DtLido = dataLido,
                    DtControle = dataLido,
                    CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                };

                realm.Add(controleConteudoModel, update: false);
            });
        }

        /// <summary>
        /// All tasks are written in one asynchronous transaction, so an exception inside the
        /// callback rolls back the whole batch.
        /// </summary>
        public async Task Sincronizar(IList<Tarefa> tarefas)
        {
            await
                RealmPlugin
                    .Instance
                    .GetRealm()
                    .WriteAsync(tempRealm =>
                    {
                        // This timestamp is shared by every receipt stamped during this sync.
                        var dtControle = DateTimeOffset.Now;

                        foreach (var tarefa in tarefas)
                        {
                            // Finds the stored task by its four codes inside tempRealm, the
                            // instance the callback receives.
                            var localTarefa =
                                    tempRealm
                                        .All<TarefaModel>()
                                        .Where(t => t.CdTarefa == tarefa.CdTarefa)
                                        .Where(t => t.CdPessoa == tarefa.CdPessoa)
                                        .Where(t => t.CdTurma == tarefa.CdTurma)
                                        .Where(t => t.CdDisciplina == tarefa.CdDisciplina)
                                        .FirstOrDefault();

                            if (localTarefa is null)
                            {
                                // A new task gets all four identifying codes here, because later
                                // syncs and lookups can find it only by them; the other fields are
                                // filled below.
                                localTarefa = new TarefaModel();
                                localTarefa.CdTarefa = tarefa.CdTarefa;
                                localTarefa.CdPessoa = tarefa.CdPessoa;
                                localTarefa.CdTurma = tarefa.CdTurma;
                                localTarefa.CdDisciplina = tarefa.CdDisciplina;
                            }

                            localTarefa.CdMatricula = tarefa.CdMatricula;
                            localTarefa.CdResponsavel = tarefa.CdResponsavel;
                            localTarefa.CdCliente = tarefa.CdCliente;
                            localTarefa.SnAtivo = tarefa.SnAtivo;
                            localTarefa.DsCurso = tarefa.DsCurso;
                            localTarefa.DsTurma = tarefa.DsTurma;
                            localTarefa.DsDisciplina = tarefa.DsDisciplina;
                            localTarefa.DsProfessor = tarefa.DsProfessor;
                            localTarefa.MeTarefa = tarefa.MeTarefa;
                            localTarefa.DtPrazoEntrega = tarefa.DtPrazoEntrega;

                            // A null DtRecebido means the receipt was never reported. The task
                            // gets a local timestamp and a queued event once. A date from the
                            // server is copied.
                            if (tarefa.DtRecebido is null && localTarefa.DtRecebido == default(DateTimeOffset))
                            {
                                // Example: a new task with a null server date gets dtControle and
                                // one queued event. On the next sync with the date still null, the
                                // local date is no longer default, so neither branch runs and the
                                // first stamp stays.
                                localTarefa.DtRecebido = dtControle;

                                var controleConteudoModel = new ControleConteudoModel
                                {
                                    Id = Guid.NewGuid().ToString(),
                                    CdChave = (int)ControleConteudoEnum.Chave.Tarefa,
                                    CdConteudo = tarefa.CdTarefa,
                                    CdResponsavel = tarefa.CdResponsavel,
                                    CdAluno = tarefa.CdPessoa,
                                    CdCliente = tarefa.CdCliente,
                                    DtRecebido = dtControle,
                                    DtControle = dtControle,
                                    CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                                };

                                tempRealm.Add(controleConteudoModel, update: false);
                            }
                            else if (tarefa.DtRecebido != null)
                            {
                                localTarefa.DtRecebido = tarefa.DtRecebido.Value;
                            }

                            // The server's read state wins: a null DtLido from the server resets
                            // SnLido to false, even after a local MarcarLido.
                            localTarefa.DtLido = tarefa.DtLido;
                            localTarefa.SnLido = (tarefa.DtLido is null) ? false : true;

                            // Inserts a new task. For a stored task, the assignments above have
                            // already changed the managed object inside the transaction.
                            tempRealm.Add(localTarefa, update: false);
                        }
                    });
        }
    }
}
