using Core.Models;
using System.Collections.Generic;

namespace Core.Interfaces
{
    /// <summary>
    /// Test grades of a person in one subject and term.
    /// </summary>
    public interface IFiProvaRepository
    {
        FiProvaModel CarregarPorId(int id);

        IList<FiProvaModel> CarregarPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel);

        int CarregarTotalNaoLidoPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel);
    }
}
