using Core.DTOs;
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Enrolments of a person, one of them marked as selected.
    /// </summary>
    public interface IMatriculaRepository
    {
        IList<MatriculaDTO> CarregarMatriculasPessoaDTO(PessoaModel pessoaModel, MatriculaModel matriculaModelSelecionada);

        MatriculaModel CarregarPorId(int id);

        Task Sincronizar(IList<Matricula> matriculas);
    }
}
