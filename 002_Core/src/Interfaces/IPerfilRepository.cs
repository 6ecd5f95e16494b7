/*
 * Contract for profiles: a list, a management view built for a selected profile, lookup and
 * deletion by string id, a default profile that can be read and set, and per-person lookup.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IPerfilRepository
    {
        IList<PerfilModel> CarregarDados();

        IList<PerfilDTO> CarregarDadosGerenciamento(PerfilModel perfilSelecionado);

        PerfilModel CarregaPorId(string id);

        PerfilModel CarregaPadrao();

        void ConfiguraPadrao(PerfilModel perfilModel);

        void ApagarPorId(string id);

        PerfilModel CarregarPerfilPessoa(PessoaModel pessoaModel);

        /// <summary>
        /// Profiles are synchronised from a list of person DTOs, not profile DTOs.
        /// </summary>
        Task Sincronizar(IList<Pessoa> pessoas);
    }
}
