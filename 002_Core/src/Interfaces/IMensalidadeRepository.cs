/*
 * Tuition reads and local updates by payment id. The digitable line and the instructions, which
 * IApiService can load per payment, are stored with SalvarLinhaDigitavel and SalvarInstrucao.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Tuition payments of a person, grouped by pending and paid.
    /// </summary>
    public interface IMensalidadeRepository
    {
        MensalidadeModel CarregaPorId(int id);

        IList<GrupoMensalidadeDTO> CarregarDados(PessoaModel pessoaModel, DateTimeOffset dtComparacao);

        void MarcarLido(int id);

        void SalvarInstrucao(int id, string dsInstrucao);

        void SalvarLinhaDigitavel(int id, string dsLinhaDigitavel);

        Task Sincronizar(IList<Mensalidade> mensalidades);
    }
}
