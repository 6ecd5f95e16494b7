/*
 * Every query takes the same term, subject and person models. The totals come back as plain
 * integer counts, but the attendance percentage comes back as a string.
 */
using Core.Models;

namespace Core.Interfaces
{
    /// <summary>
    /// Attendance totals of a person in one subject and term.
    /// </summary>
    public interface IAulaAlunoRepository
    {
        int CarregarTotalAulas(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel);

        int CarregarTotalFaltas(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel);

        int CarregarTotalNaoLidoPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel);

        /// <summary>
        /// The percentage is returned as a string, so callers display it rather than compute with
        /// it.
        /// </summary>
        string CarregarPercentualFrequencia(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel);
    }
}
