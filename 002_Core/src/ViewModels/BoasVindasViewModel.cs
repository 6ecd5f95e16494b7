/*
 * Loads the welcome screen's text and image link from per-client parameters and exposes them as
 * bindable properties. Init starts InitAsync and keeps its task. The try block contains no await,
 * so both reads run synchronously inside Init; only the error dialog is awaited. The client is
 * read from the configuration repository and passed to both parameter lookups. Failures are sent
 * to analytics and shown to the user, with a MobileException's own message or a generic text for
 * any other exception.
 */
using Core.Exceptions;
using Core.Interfaces;
using Core.Plugins;
using System;
using System.Threading.Tasks;

namespace Core.ViewModels
{
    public class BoasVindasViewModel : BaseViewModel
    {
        private readonly IMessageRepository _message;
        private readonly IParametroClienteRepository _parametroCliente;
        private readonly IConfiguracaoRepository _configuracaoRepository;

        public string TextoBoasVindas
        {
            get => _textoBoasVindas;
            // Ordinal comparison skips the change notification when the same text is assigned
            // again.
            private set { if (string.Equals(_textoBoasVindas, value, StringComparison.Ordinal)) { return; } _textoBoasVindas = value; OnPropertyChanged(Helpers.MemberName.Of(() => TextoBoasVindas)); }
        }
        public string LinkImagemBoasVindas
        {
            get => _linkImagemBoasVindas;
            private set { if (string.Equals(_linkImagemBoasVindas, value, StringComparison.Ordinal)) { return; } _linkImagemBoasVindas = value; OnPropertyChanged(Helpers.MemberName.Of(() => LinkImagemBoasVindas)); }
        }

        private string _textoBoasVindas;
        private string _linkImagemBoasVindas;
        private Task _taskInit;

        public BoasVindasViewModel(IMessageRepository message, IParametroClienteRepository parametroCliente, IConfiguracaoRepository configuracaoRepository)
        {
            _message = message;
            _parametroCliente = parametroCliente;
            _configuracaoRepository = configuracaoRepository;
        }

        public override void Init()
        {
            // The task is stored, not awaited, so Init returns without waiting for the error
            // dialog.
            _taskInit = InitAsync();
        }

        public async Task InitAsync()
        {
            try
            {
                var cliente = _configuracaoRepository.CarregarCliente();
                TextoBoasVindas = _parametroCliente.CarregarValorPorChave("ParamTextoBoasVindas", cliente);
                LinkImagemBoasVindas = _parametroCliente.CarregarValorPorChave("ParamLinkImagemBoasVindas", cliente);
            }
            catch (MobileException ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                await _message.Mensagem("Ops, algo está errado", ex.Message, "Ok, entendi");
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                await _message.Mensagem("Ops, algo está errado", "Não foi possível carregar as informações da tela de boas vindas.", "Ok, entendi");
            }
        }
    }
}
