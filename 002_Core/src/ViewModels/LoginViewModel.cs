/*
 * Backs the login screen, which offers three ways out: scanning a QR code, opening manual login,
 * or entering as a visitor without an account. Init fills the texts shown on screen and reads
 * whether the user is already logged in from the navigation parameters. The QR path checks camera
 * permission, pushes a scanner view and, on a read, decodes a Base64 JSON login payload and sends
 * it to the API. The visitor path syncs the device under a stored client code. Both paths share
 * IsBusy as a guard against running twice, and leave the login flow through the navigation
 * repository only on success.
 */
using System;
using System.Threading.Tasks;
using System.Net;
using System.Collections.Generic;
using Refit;
using Newtonsoft.Json;
using ZXing;
using ZXing.Net.Mobile.Forms;
using Core.Plugins;
using Core.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Core.DTOs.Api;
using Core.Extensions;
using System.Text;
using Core.Helpers;

namespace Core.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Key looked up in the parameters passed to Init; its value must be text that
        /// Convert.ToBoolean accepts.
        /// </summary>
        public const string LOGADO = "LOGADO";

        #region DI
        /// <summary>
        /// Services received in the constructor and kept for the lifetime of the view model.
        /// </summary>
        INavigationRepository _navigation;
        IMessageRepository _message;
        IApiService _api;
        IPermissao _permissao;
        #endregion

        #region Propertys
        private bool jaEstaLogado;
        /// <summary>
        /// Each property setter here raises PropertyChanged only when the value really changes, so
        /// bindings are not refreshed for repeated assignments.
        /// </summary>
        public bool JaEstaLogado
        {
            get => jaEstaLogado;
            set
            {
                if (jaEstaLogado == value)
                    return;

                jaEstaLogado = value;
                RaisePropertyChanged(() => JaEstaLogado);
            }
        }

        private bool snNavegarSemLogin;
        public bool SnNavegarSemLogin
        {
            get => snNavegarSemLogin;
            set
            {
                if (snNavegarSemLogin == value)
                    return;

                snNavegarSemLogin = value;
                RaisePropertyChanged(() => SnNavegarSemLogin);
            }
        }

        private bool snMostrarNomeAppLogin;
        public bool SnMostrarNomeAppLogin
        {
            get => snMostrarNomeAppLogin;
            set
            {
                if (snMostrarNomeAppLogin == value)
                    return;

                snMostrarNomeAppLogin = value;
                RaisePropertyChanged(() => SnMostrarNomeAppLogin);
            }
        }

        private bool snMostrarSloganLogin;
        public bool SnMostrarSloganLogin
        {
            get => snMostrarSloganLogin;
            set
            {
                if (snMostrarSloganLogin == value)
                    return;

                snMostrarSloganLogin = value;
                RaisePropertyChanged(() => SnMostrarSloganLogin);
            }
        }

        private string dsNomeApp;
        public string DsNomeApp
        {
            get => dsNomeApp;
            set
            {
                if (String.Equals(dsNomeApp, value, StringComparison.Ordinal))
                    return;

                dsNomeApp = value;
                RaisePropertyChanged(() => DsNomeApp);
            }
        }

        private string dsSloganLogin;
        public string DsSloganLogin
        {
            get => dsSloganLogin;
            set
            {
                if (String.Equals(dsSloganLogin, value, StringComparison.Ordinal))
                    return;

                dsSloganLogin = value;
                RaisePropertyChanged(() => DsSloganLogin);
            }
        }

        Command loginQRCodeCommand;
        /// <summary>
        /// The command setters are private; each command is created once in the constructor and
        /// wraps one of the async methods below.
        /// </summary>
        public Command LoginQRCodeCommand
        {
            get => loginQRCodeCommand;
            private set
            {
                if (Equals(loginQRCodeCommand, value))
                    return;

                loginQRCodeCommand = value;
                RaisePropertyChanged(() => LoginQRCodeCommand);
            }
        }

        Command loginManualCommand;
        public Command LoginManualCommand
        {
            get => loginManualCommand;
            private set
            {
                if (Equals(loginManualCommand, value))
                    return;

                loginManualCommand = value;
                RaisePropertyChanged(() => LoginManualCommand);
            }
        }

        Command voltarCommand;
        public Command VoltarCommand
        {
            get => voltarCommand;
            private set
            {
                if (Equals(voltarCommand, value))
                    return;

                voltarCommand = value;
                RaisePropertyChanged(() => VoltarCommand);
            }
        }

        Command pularLoginCommand;
        public Command PularLoginCommand
        {
            get => pularLoginCommand;
            private set
            {
                if (Equals(pularLoginCommand, value))
                    return;

                pularLoginCommand = value;
                RaisePropertyChanged(() => PularLoginCommand);
            }
        }
        #endregion

        public LoginViewModel(INavigationRepository navigation, IMessageRepository message, IApiService api, IPermissao permissao)
        {
            _navigation = navigation;
            _message = message;
            _api = api;
            _permissao = permissao;

            LoginQRCodeCommand = new Command(async () => await LoginQRCode());
            LoginManualCommand = new Command(async () => await LoginManual());
            VoltarCommand = new Command(async () => await Voltar());
            PularLoginCommand = new Command(async () => await PularLogin());
        }

        /// <summary>
        /// The texts on screen are set before the key check, so they are filled on both branches.
        /// For example, a LOGADO value of "true" sets JaEstaLogado to true, while a value that is
        /// not boolean text throws FormatException. A null dictionary fails at ContainsKey.
        /// </summary>
        public override void Init(Dictionary<string, string> parametros)
        {
            SnMostrarNomeAppLogin = true;
            SnMostrarSloganLogin = true;
            DsNomeApp = "Talvaren";
            DsSloganLogin = "A instituição na palma da sua mão";

            // Without the key, JaEstaLogado keeps its current value. Either way SnNavegarSemLogin
            // ends up false.
            if (!parametros.ContainsKey(LOGADO))
            {
                SnNavegarSemLogin = false;
                return;
            }

            JaEstaLogado = Convert.ToBoolean(parametros[LOGADO]);

            SnNavegarSemLogin = false;
        }

        private async Task LoginQRCode()
        {
            // Without camera permission, the scanner is never built. The user is sent to the modal
            // that requests it and has to start the scan again afterwards.
            if (!await _permissao.Verificar<Permissions.BasePermission>(PermissaoPlugin.CAMERA))
            {
                await _navigation.PushModalAsync<SolicitarCameraViewModel>(string.Empty);
                return;
            }

            var zxing = new ZXingScannerView();
            zxing.HorizontalOptions = LayoutOptions.FillAndExpand;
            zxing.VerticalOptions = LayoutOptions.FillAndExpand;
            // The handler is attached before the view is pushed, so the first read is not missed.
            // The scanner can report several results in a row. The IsBusy check and turning off
            // IsAnalyzing make sure only the first one is processed.
            zxing.OnScanResult += (result) => 
            {
                if (IsBusy)
                    return;

                IsBusy = true;
                zxing.IsAnalyzing = false;

                // The rest touches navigation and the UI, so it runs on the main thread. The
                // scanner page is popped first and given a second to close before any message is
                // shown.
                Device.BeginInvokeOnMainThread(async () => 
                {
                    await _navigation.PopAsync();
                    await Task.Delay(1000);

                    var formato = result?.BarcodeFormat.ToString() ?? string.Empty;
                    var qrcode = result?.Text ?? string.Empty;

                    try
                    {
                        // The scanned text is taken to be Base64-encoded UTF-8 JSON. Text that is
                        // not valid Base64 throws FormatException here, before the format check,
                        // and ends in the generic message.
                        if (qrcode != string.Empty)
                        {
                            var qrcodeConvertido = Convert.FromBase64String(qrcode);
                            qrcode = Encoding.UTF8.GetString(qrcodeConvertido, 0, qrcodeConvertido.Length);
                        }

                        // Only a QR code is accepted. A barcode of another format throws, and the
                        // catch below turns that into the generic message rather than this text.
                        if (!BarcodeFormat.QR_CODE.ToString().Equals(formato))
                            throw new Exception("O QR Code analisado parece estar fora do formato ou é inválido.");

                        // The decoded JSON is read as the login DTO, and the API call decides
                        // whether the credentials are accepted.
                        var dto = JsonConvert.DeserializeObject<EnviaLoginDTOApi>(qrcode);
                        await _api.Login(dto);
                    }
                    catch (Exception ex)
                    {
                        AnalyticsPlugin.Instance.TrackError(ex);

                        // Refit error bodies are read as the API error DTO and its message is
                        // shown to the user as is; an empty or non-JSON body gives the generic one.
                        if (ex is ApiException)
                        {
                            var erro = await ((ApiException)ex).CarregarErroAsync();
                            await _message.Mensagem("Ops, algo está errado", erro?.Mensagem ?? "Não foi possível realizar o login", "Ok, entendi");
                        }
                        else if (ex is WebException)
                        {
                            await _message.Mensagem("Ops, algo está errado", "Sua conexão falhou ou o login demorou muito? Aguarde alguns instantes e tente novamente.", "Ok, entendi");
                        }
                        else
                        {
                            await _message.Mensagem("Ops, algo está errado", "Não foi possível realizar o login", "Ok, entendi");
                        }
                        // Returning here skips GoOutLoginAsync, so a failed login leaves the user
                        // on the login screen. The finally block still clears IsBusy, which lets a
                        // new scan be handled.
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                    // Reached only when Login completed without throwing.
                    await _navigation.GoOutLoginAsync();
                });
            };

            await _navigation.PushQRCodeAsync(zxing);
        }

        private async Task LoginManual()
        {
            // Manual login is a separate screen, pushed through the login-specific navigation
            // call.
            await _navigation.LoginPushAsync<LoginManualViewModel>();
        }

        private async Task Voltar()
        {
            // Leaves the login flow without authenticating.
            await _navigation.GoOutLoginAsync();
        }

        /// <summary>
        /// Enters as a visitor. IsBusy blocks a second tap while the request is running and is
        /// cleared in finally on every path.
        /// </summary>
        private async Task PularLogin()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                var model = new EnviaSincronizacaoDTOApi();
                model.ClienteApp = "Talvaren";

                // A missing stored client code cannot be sent, so it is raised as a plain
                // Exception. That reaches the generic message below.
                var codigoCliente = CodigoClienteHelper.Instance.CarregarCodigoClienteUnico();

                if (!codigoCliente.HasValue)
                    throw new Exception();

                // The login flow is left only after the visitor sync succeeds. Any failure keeps
                // the user on this screen.
                await _api.SincronizarVisitante(model, codigoCliente.Value);
                await _navigation.GoOutLoginAsync();
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);

                if (ex is ApiException)
                {
                    // An empty or non-JSON error body gives the generic message.
                    var erro = await ((ApiException)ex).CarregarErroAsync();
                    await _message.Mensagem("Ops, algo está errado", erro?.Mensagem ?? "Não foi possível realizar o login", "Ok, entendi");
                }
                else if (ex is WebException)
                {
                    await _message.Mensagem("Ops, algo está errado", "Sua conexão falhou ou o acesso demorou muito? Aguarde alguns instantes e tente novamente.", "Ok, entendi");
                }
                else
                {
                    await _message.Mensagem("Ops, algo está errado", "Não foi possível realizar o login", "Ok, entendi");
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
