/*
 * Contract for class terms: every term of a class, the term in effect at a given base date, lookup
 * by id, and async sync.
 */
using Core.DTOs.Api;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface ITurmaEtapaRepository
    {
        IList<TurmaEtapaModel> CarregarEtapasTurma(TurmaModel turmaModel);

        TurmaEtapaModel CarregarEtapaAtual(TurmaModel turmaModel, DateTimeOffset dtBase);

        TurmaEtapaModel CarregarPorId(int id);
        
        Task Sincronizar(IList<TurmasEtapa> turmasEtapas);
    }
}
