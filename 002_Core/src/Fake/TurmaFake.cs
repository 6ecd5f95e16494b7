/*
 * Serves classes from a static list assigned by callers. The class with code 1 is the default, and
 * other classes can be looked up by id. Syncing does nothing.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace Core.Fake
{
    public class TurmaFake : ITurmaRepository
    {
        public static IList<TurmaModel> Turmas;

        public TurmaFake()
        {
        }

        public TurmaModel GetPadrao()
        {
            // Selected by code, not by list position, so the result is null if no class has code
            // 1.
            return Turmas
                .Where(t => t.CdTurma == 1)
                .FirstOrDefault();
        }

        public TurmaModel CarregarPorId(int id) => Turmas.Where(t => t.CdTurma == id).FirstOrDefault();

        /// <summary>
        /// Completes at once and discards the given classes.
        /// </summary>
        public System.Threading.Tasks.Task Sincronizar(IList<Turma> turmas) => System.Threading.Tasks.Task.CompletedTask;
    }
}
