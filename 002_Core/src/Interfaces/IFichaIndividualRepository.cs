using Core.Models;

namespace Core.Interfaces
{
    /// <summary>
    /// Individual grade sheet of a person in one subject and term.
    /// </summary>
    public interface IFichaIndividualRepository
    {
        FichaIndividualModel CarregarFichaPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel);
    }
}
