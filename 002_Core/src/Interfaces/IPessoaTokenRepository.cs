/*
 * Contract for device tokens linked to people: reading them, building the list to send, saving the
 * notification flag with a device id, adding one per person, and switching tokens on or off.
 */
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    public interface IPessoaTokenRepository
    {
        IList<PessoaTokenModel> CarregarDados();

        Task<List<Token>> CarregarDadosEnvioAsync();

        Task Salvar(bool snNotificacao, string dsIdDispositivo);

        Task Adicionar(int cdPessoa);

        bool VerificarSolicitacao();

        Task AtivarDesativarTokens(bool snNotificacao);
    }
}
