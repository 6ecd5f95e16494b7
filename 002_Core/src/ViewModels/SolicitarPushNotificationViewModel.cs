/*
 * Handles a modal that asks whether to turn on push notifications. Enabling asks the platform
 * through IPushNotification and saves whatever it answers, so a denied request is stored as false.
 * Disabling saves false without asking. Both paths save the choice with this device's id through
 * IPessoaTokenRepository. They then close the modal back to TimelineViewModel and run that
 * screen's SincronizarDadosCommand.
 */
using Core.Interfaces;
using Core.Plugins;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class SolicitarPushNotificationViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;
        private readonly IPessoaTokenRepository _pessoaToken;
        private readonly IPushNotification _pushNotification;

        private Command _ativarNotificacaoCommand;
        public Command AtivarNotificacaoCommand
        {
            get => _ativarNotificacaoCommand;
            private set
            {
                if (Equals(_ativarNotificacaoCommand, value))
                    return;

                _ativarNotificacaoCommand = value;
                OnPropertyChanged(nameof(AtivarNotificacaoCommand));
            }
        }

        private Command _desativarNotificacaoCommand;
        public Command DesativarNotificacaoCommand
        {
            get => _desativarNotificacaoCommand;
            private set
            {
                if (Equals(_desativarNotificacaoCommand, value))
                    return;

                _desativarNotificacaoCommand = value;
                OnPropertyChanged(nameof(DesativarNotificacaoCommand));
            }
        }

        #region Construtor
        public SolicitarPushNotificationViewModel(
            INavigationRepository navigation,
            IPessoaTokenRepository pessoaToken,
            IPushNotification pushNotification)
        {
            _navigation = navigation;
            _pessoaToken = pessoaToken;
            _pushNotification = pushNotification;

            AtivarNotificacaoCommand = new Command(async () => await AtivarNotificacao());
            DesativarNotificacaoCommand = new Command(async () => await DesativarNotificacao());
        }
        #endregion

        #region Tasks - async/await
        private async Task AtivarNotificacao()
        {
            // The value saved is the permission result, not the button the user pressed.
            var snNotificacao = await _pushNotification.SolicitarPermissao();
            await Salvar(snNotificacao);
        }

        private async Task DesativarNotificacao()
        {
            await Salvar(false);
        }

        private async Task Salvar(bool snNotificacao)
        {
            // The preference is saved before the modal closes, and the closing callback then
            // starts the sync on the TimelineViewModel being returned to.
            await _pessoaToken.Salvar(snNotificacao, DeviceInfoPlugin.Instance.GetId());
            await _navigation.PopModalAsync<TimelineViewModel>(vm => vm.SincronizarDadosCommand.Execute(null));
        }
        #endregion
    }
}
