/*
 * Contract for stored people: a list, the selected person, lookup and deletion by integer id,
 * setting a default, two string results for codes and a sync filter, and async sync.
 */
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IPessoaRepository
    {
        IList<PessoaModel> CarregaDados();

        PessoaModel CarregaSelecionado();

        PessoaModel CarregaPorId(int id);

        void ConfiguraPadrao(PessoaModel pessoaModel);

        string CarregarCdPessoas();

        string CarregarFiltroSincronizacao();

        void ApagarPorId(int id);

        Task Sincronizar(IList<Pessoa> pessoas);
    }
}
