/*
 * Returns the first individual record in the static Fichas list that matches the person,
 * class-stage, discipline and that class-stage's stage number, or null if none matches. Fichas
 * must be assigned before any call.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Interfaces;
using Core.Models;
using Core.DTOs.Api;

namespace Core.Fake
{
    public class FichaIndividualFake : IFichaIndividualRepository
    {
        public static List<FichaIndividualModel> Fichas;

        public FichaIndividualModel CarregarFichaPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            return Fichas
                .Where(f => f.ObjPessoa == pessoaModel)
                .Where(f => f.ObjTurmaEtapa == turmaEtapaModel)
                .Where(f => f.ObjDisciplina == disciplinaModel)
                .Where(f => f.NrEtapa == turmaEtapaModel.NrEtapa)
                .FirstOrDefault();
        }
    }
}
