using Core.DTOs;
using Core.Models;
using System.Collections.Generic;

namespace Core.Interfaces
{
    /// <summary>
    /// Report card details of a person in one subject and term.
    /// </summary>
    public interface IBoletimRepository
    {
        IList<BoletimListaGrupoDTO> CarregarDetalhesDisciplina(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel);
    }
}
