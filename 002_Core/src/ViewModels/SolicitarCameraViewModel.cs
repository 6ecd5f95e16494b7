/*
 * Handles a modal that asks for camera access. SalvarCommand receives a string and converts it to
 * a boolean. It requests the camera permission through IPermissao only when that value is true,
 * and then closes the modal in either case.
 */
using Core.Interfaces;
using Core.Plugins;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class SolicitarCameraViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;
        private readonly IPermissao _permissao;

        private Command _salvarCommand;
        public Command SalvarCommand
        {
            get => _salvarCommand;
            private set
            {
                if (Equals(_salvarCommand, value))
                    return;

                _salvarCommand = value;
                OnPropertyChanged(nameof(SalvarCommand));
            }
        }

        #region Construtor
        public SolicitarCameraViewModel(
            INavigationRepository navigation,
            IPermissao permissao)
        {
            _navigation = navigation;
            _permissao = permissao;

            SalvarCommand = new Command<string>(async (acao) => await Salvar(acao));
        }
        #endregion

        #region Tasks - async/await
        private async Task Salvar(string acao)
        {
            // Convert.ToBoolean accepts "true" or "false" in any letter case and maps null to
            // false; any other text throws before the modal is closed.
            var permitir = Convert.ToBoolean(acao);

            if (permitir)
                await _permissao.Solicitar<Permissions.BasePermission>(PermissaoPlugin.CAMERA);

            await _navigation.PopModalAsync();
        }
        #endregion
    }
}
