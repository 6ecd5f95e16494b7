/*
 * Serves class stages from a static list assigned by callers. Stages can be listed per class in
 * stage-number order, found by the date they cover or found by id. Syncing does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Interfaces;
using Core.Models;
using Core.DTOs.Api;

namespace Core.Fake
{
    public class TurmaEtapaFake : ITurmaEtapaRepository
    {
        public static IList<TurmaEtapaModel> Etapas;

        public TurmaEtapaFake()
        {
        }

        public IList<TurmaEtapaModel> CarregarEtapasTurma(TurmaModel turmaModel)
        {
            // Matching uses == on the class object.
            return Etapas
                .Where(e => e.ObjTurma == turmaModel)
                .OrderBy(e => e.NrEtapa)
                .ToList();
        }

        public TurmaEtapaModel CarregarEtapaAtual(TurmaModel turmaModel, DateTimeOffset dtBase)
        {
            // Both ends are inclusive, so a dtBase equal to DtFim still matches. If stages
            // overlap, the first in list order wins, and the result is null when no stage covers
            // dtBase.
            return Etapas
                .Where(e => e.ObjTurma == turmaModel)
                .Where(e => e.DtInicio <= dtBase && e.DtFim >= dtBase)
                .FirstOrDefault();
        }

        public TurmaEtapaModel CarregarPorId(int id)
        {
            return Etapas
                .Where(e => e.CdTurmaEtapa == id)
                .FirstOrDefault();
        }

        /// <summary>
        /// Completes at once and discards the given stages.
        /// </summary>
        public System.Threading.Tasks.Task Sincronizar(IList<TurmasEtapa> turmasEtapas) => System.Threading.Tasks.Task.CompletedTask;
    }
}
