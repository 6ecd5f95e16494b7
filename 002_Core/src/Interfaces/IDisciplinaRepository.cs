using Core.Models;
using System.Collections.Generic;

namespace Core.Interfaces
{
    /// <summary>
    /// Subjects of an enrolment.
    /// </summary>
    public interface IDisciplinaRepository
    {
        IList<DisciplinaModel> CarregaDados(MatriculaModel matriculaModel);
    }
}
