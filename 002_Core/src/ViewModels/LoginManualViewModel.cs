/*
 * Runs the manual login screen: it collects user, password and institution code, sends them to the
 * API and leaves the login flow on success. Init sets fixed branding texts and picks an
 * institution mode from CodigoClienteHelper. A generic client gets a free-text field, a client
 * with several codes gets a picker, and any other client has the field hidden with its single code
 * prefilled. Logar copies the picked institution into Instituicao in picker mode, checks that all
 * three values are filled, and sends the login DTO. Failures become user messages chosen by
 * exception type, and IsBusy is reset in finally on every path.
 */
using Core.DTOs.Api;
using Core.Extensions;
using Core.Helpers;
using Cliente = Core.Helpers.Cliente;
using Core.Interfaces;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public  class LoginManualViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;

        private readonly IMessageRepository _message;

        private readonly IApiService _api;

        private string _usuario;
        public string Usuario
        {
            get => _usuario;
            set => Set(ref _usuario, value);
        }

        private string _senha;
        public string Senha
        {
            get => _senha;
            set => Set(ref _senha, value);
        }

        private string _instituicao;
        public string Instituicao
        {
            get => _instituicao;
            set => Set(ref _instituicao, value);
        }

        private bool _mostrarInstituicao;
        public bool MostrarInstituicao
        {
            get => _mostrarInstituicao;
            set => Set(ref _mostrarInstituicao, value);
        }

        private bool _mostrarCampoInstituicao;
        public bool MostrarCampoInstituicao
        {
            get => _mostrarCampoInstituicao;
            set => Set(ref _mostrarCampoInstituicao, value);
        }

        private bool _mostrarComboInstituicao;
        public bool MostrarComboInstituicao
        {
            get => _mostrarComboInstituicao;
            set => Set(ref _mostrarComboInstituicao, value);
        }

        private bool _snMostrarNomeAppLogin;
        public bool SnMostrarNomeAppLogin
        {
            get => _snMostrarNomeAppLogin;
            set => Set(ref _snMostrarNomeAppLogin, value);
        }

        private bool _snMostrarSloganLogin;
        public bool SnMostrarSloganLogin
        {
            get => _snMostrarSloganLogin;
            set => Set(ref _snMostrarSloganLogin, value);
        }

        private string _dsNomeApp;
        public string DsNomeApp
        {
            get => _dsNomeApp;
            set => Set(ref _dsNomeApp, value);
        }

        private string _dsSloganLogin;
        public string DsSloganLogin
        {
            get => _dsSloganLogin;
            set => Set(ref _dsSloganLogin, value);
        }

        private IList<Cliente> _instituicoes;
        public IList<Cliente> Instituicoes
        {
            get => _instituicoes;
            set => Set(ref _instituicoes, value);
        }

        private Cliente _instituicaoSelecionada;
        public Cliente InstituicaoSelecionada
        {
            get => _instituicaoSelecionada;
            set => Set(ref _instituicaoSelecionada, value);
        }

        private System.Windows.Input.ICommand _logarCommand;
        public System.Windows.Input.ICommand LogarCommand
        {
            get => _logarCommand;
            private set => Set(ref _logarCommand, value);
        }

        private System.Windows.Input.ICommand _voltarCommand;
        public System.Windows.Input.ICommand VoltarCommand
        {
            get => _voltarCommand;
            private set => Set(ref _voltarCommand, value);
        }

        public LoginManualViewModel(INavigationRepository navigation, IMessageRepository message, IApiService api)
        {
            _navigation = navigation;
            _message = message;
            _api = api;
            Instituicoes = new List<Cliente>();
            // Logar catches every exception itself, so none escapes from inside this async lambda.
            LogarCommand = new Command(async () => await Logar());
            VoltarCommand = new Command(async () => await Voltar());
        }

        public override void Init()
        {
            SnMostrarNomeAppLogin = true;
            SnMostrarSloganLogin = true;
            DsNomeApp = "Talvaren";
            DsSloganLogin = "A instituição na palma da sua mão";
            // The branches are checked in order, so a client that counts as generic never reaches
            // the several-codes branch.
            if (CodigoClienteHelper.Instance.IsClienteGenerico())
            {
                MostrarComboInstituicao = false;
                MostrarCampoInstituicao = true;
                MostrarInstituicao = true;
            }
            else if (CodigoClienteHelper.Instance.IsClienteComVariosCodigos())
            {
                // The picker's list is replaced with the clients from the helper, and the chosen
                // one later arrives through InstituicaoSelecionada.
                Instituicoes = CodigoClienteHelper.Instance.CarregarClientes();
                MostrarCampoInstituicao = false;
                MostrarComboInstituicao = true;
                MostrarInstituicao = true;
            }
            else
            {
                MostrarCampoInstituicao = false;
                MostrarComboInstituicao = false;
                MostrarInstituicao = false;
                // If no single code is found, Instituicao stays unset and Logar later shows the
                // missing-field message.
                var codigoCliente = CodigoClienteHelper.Instance.CarregarCodigoClienteUnico();
                if (codigoCliente != null)
                {
                    Instituicao = codigoCliente.Value.ToString();
                }
            }
        }

        private bool VerificarLogin()
        {
            // All three must be non-null and non-empty, while whitespace such as " " still passes.
            return (!string.IsNullOrEmpty(Usuario) && !string.IsNullOrEmpty(Senha) && !string.IsNullOrEmpty(Instituicao));
        }

        private async Task Logar()
        {
            try
            {
                // In picker mode the chosen item's Codigo overwrites Instituicao. With nothing
                // picked, Instituicao keeps whatever it held, so validation fails if it was empty.
                if (CodigoClienteHelper.Instance.IsClienteComVariosCodigos() && InstituicaoSelecionada != null)
                {
                    Instituicao = InstituicaoSelecionada.Codigo.ToString();
                }

                // IsBusy is raised before validation, so the early return below still passes
                // through finally and clears it.
                IsBusy = true;

                if (!VerificarLogin())
                {
                    await _message.Mensagem("Ops, algo está errado", "Você precisa informar o usuário, senha e instituição para logar", "Ok, entendi");
                    return;
                }

                // The password goes into the DTO exactly as typed, and the DsCriptografia value is
                // sent alongside it as a separate field.
                EnviaLoginDTOApi model = new EnviaLoginDTOApi()
                {
                    DsLogin = Usuario,
                    DsSenha = Senha,
                    CdCliente = Instituicao,
                    DsCriptografia = "md5"
                };

                await _api.Login(model);

                // Navigation runs only when Login completes without throwing.
                await _navigation.GoOutLoginAsync();
            }
            catch (Exception exception)
            {
                // Every failure is sent to analytics before the user message is chosen.
                AnalyticsPlugin.Instance.TrackError(exception);

                // API error responses are tested first, then WebException, and anything else falls
                // through to the generic message.
                if (exception is Refit.ApiException)
                {
                    // The error body is read as RecebeRespostaErroDTOApi. When it is empty, cannot
                    // be read or has no message, a generic text is shown.
                    var erro = await ((Refit.ApiException)exception).CarregarErroAsync();
                    await _message.Mensagem("Ops, algo está errado", erro?.Mensagem ?? "Não foi possível realizar o login", "Ok, entendi");
                    return;
                }
                else if ( exception is System.Net.WebException )
                {
                    // Any WebException gets the connection-or-timeout text, whatever its status.
                    await _message.Mensagem("Ops, algo está errado", "Sua conexão falhou ou o login demorou muito? Aguarde alguns instantes e tente novamente.", "Ok, entendi");
                    return;
                }
                else
                {
                    await _message.Mensagem("Ops, algo está errado", "Não foi possível realizar o login", "Ok, entendi");
                }
            }
            finally
            {
                // Runs after the success path, the validation return and each catch branch alike.
                IsBusy = false;
            }
        }

        private async Task Voltar()
        {
            // Unlike Logar, this method has no handler of its own for a failing pop.
            await _navigation.LoginPopAsync();
        }
    }
}
