/*
 * A survey is identified by person plus class, term, subject and survey codes. CarregarPorId and
 * MarcarLido take that same five-part key, and Sincronizar stores the server's list.
 */
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Institutional surveys open to a person.
    /// </summary>
    public interface IAvaliacaoInstitucionalRepository
    {
        IList<AvaliacaoInstitucionalModel> CarregarDados(PessoaModel pessoaModel);

        AvaliacaoInstitucionalModel CarregarPorId(PessoaModel pessoaModel, int cdTurma, int cdTurmaEtapa, int cdDisciplina, int cdAvaliacao);

        void MarcarLido(PessoaModel pessoaModel, int cdTurma, int cdTurmaEtapa, int cdDisciplina, int cdAvaliacao);

        Task Sincronizar(IList<AvaliacaoInstitucional> avaliacoesInstitucionais);
    }
}
