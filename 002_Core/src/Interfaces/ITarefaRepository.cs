/*
 * Contract for tasks: lookup and marking read both take the composite key of task, person, subject
 * and class, while the list uses an enrolment and a period filter.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface ITarefaRepository
    {
        TarefaModel CarregarPorIds(int cdTarefa, int cdPessoa, int cdDisciplina, int cdTurma);

        IList<TarefaModel> CarregarTarefas(int cdMatricula, FiltroTarefaPeriodoDTO filtroPeriodo);

        void MarcarLido(int cdTarefa, int cdPessoa, int cdDisciplina, int cdTurma);
        
        Task Sincronizar(IList<Tarefa> tarefas);
    }
}
