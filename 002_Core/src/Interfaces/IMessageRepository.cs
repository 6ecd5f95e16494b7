using System;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Alerts, questions and a loading note shown over the current page.
    /// </summary>
    public interface IMessageRepository
    {
        Task Mensagem(string titulo, string mensagem, string botaoOk = null);
        Task<bool> MensagemPerguntaAsync(string titulo, string mensagem, string botaoOk = null, string botaoCancela = null);
        Task<string> MensagemPerguntaOpcoesAsync(string mensagem, string cancelar, string[] botoes);
        Task AguardarAcao(string mensagem, Func<Task> acao);
    }
}
