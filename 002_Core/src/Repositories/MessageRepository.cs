/*
 * Shows dialogs on Application.Current.MainPage: alerts, yes/no questions and action sheets, plus
 * an Acr.UserDialogs loading overlay held open while an async action runs. Every call needs a main
 * page to be set.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Core.Interfaces;
using Core.Plugins;
using Xamarin.Forms;

namespace Core.Repositories
{
    public class MessageRepository : IMessageRepository
    {
        public async Task Mensagem(string titulo, string mensagem, string botaoOk = null)
        {
            await Application.Current.MainPage.DisplayAlert(titulo, mensagem, botaoOk ?? "Ok");
        }

        public async Task<bool> MensagemPerguntaAsync(string titulo, string mensagem, string botaoOk = null, string botaoCancela = null)
        {
            // Only the cancel button gets a default; a null botaoOk is passed on unchanged.
            return await Application.Current.MainPage.DisplayAlert(titulo, mensagem, botaoOk, botaoCancela ?? "Cancelar");
        }

        public async Task<string> MensagemPerguntaOpcoesAsync(string mensagem, string cancelar, string[] botoes)
        {
            // Returns the text of the tapped button; no destructive button is shown.
            return await Application.Current.MainPage.DisplayActionSheet(mensagem, cancelar, null, botoes);
        }

        public async Task AguardarAcao(string mensagem, Func<Task> acao)
        {
            if (acao != null)
            {
                // Disposing the loading handle hides the overlay even if the action throws; a null
                // action shows nothing.
                using (UserDialogs.Instance.Loading(mensagem))
                {
                    await acao();
                }
            }
        }
    }
}
