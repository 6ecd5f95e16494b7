using Core.DTOs.Api;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// The app settings: the selected profile and enrolment and the last sync date, kept as one row.
    /// </summary>
    public interface IConfiguracaoRepository
    {
        ConfiguracaoModel Carregar();

        ClienteModel CarregarCliente();

        void Salvar(DateTimeOffset dtUltimaSincronizacao);

        void SalvarDataSincronizacao(DateTimeOffset dtSincronizacao);

        void SalvarMatriculaPerfilSelecionado(MatriculaModel matriculaModel);

        void SalvarPerfilSelecionado(PerfilModel perfilModel);

        Task Sincronizar(DateTimeOffset dtUltimaSincronizacao, IList<Pessoa> pessoas = null);
    }
}
