/*
 * Starts the Xamarin.Forms app from an Autofac container that is passed in after construction. Run
 * keeps the container in a static property, writes device and time-zone data into AppConfig, sets
 * the default culture to pt-BR, resolves the configuration and navigation repositories, applies
 * the saved theme color and opens the master-detail shell. On iOS, sleep and resume are passed on
 * to the current view model's disappearing and appearing hooks. Two public methods swap the detail
 * page on the main thread.
 */
using Autofac;
using Core.Controls;
using Core.Helpers;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Core.ViewModels;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core
{
    public partial class App : Application
    {
        /// <summary>
        /// Set only by Run and null before then, so every member that resolves services from it
        /// needs Run to have been called first.
        /// </summary>
        public static IContainer Container { get; private set; }

        public static string Tema { get; set; }

        private IConfiguracaoRepository _configuracao;
        private INavigationRepository _navigation;

        public bool PrimeiraExecucao = true;

        public App()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: ConfigurarVariaveis reads Container, and ConfigurarTema and the
        /// navigation start both use the repositories resolved just before them.
        /// </summary>
        public void Run(IContainer container)
        {
            Container = container;
            ConfigurarVariaveis();
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pt-BR");
            _configuracao = Container.BeginLifetimeScope().Resolve<IConfiguracaoRepository>();
            _navigation = Container.BeginLifetimeScope().Resolve<INavigationRepository>();
            ConfigurarTema();
            _navigation.StartMasterDetailNavigation<MenuViewModel, TimelineViewModel>("Menu", "Linha do tempo");
        }

        protected override void OnStart()
        {
            AnalyticsPlugin.Instance.Start();
        }

        protected override void OnSleep()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Guards against sleep arriving before Run has resolved the navigation repository.
                if (_navigation != null)
                {
                    BaseViewModel viewModel = _navigation.GetCurrentViewModel();
                    if (viewModel != null)
                    {
                        viewModel.OnDisappearing();
                    }
                }
            }
        }

        protected override void OnResume()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (_navigation != null)
                {
                    BaseViewModel viewModel = _navigation.GetCurrentViewModel();
                    if (viewModel != null)
                    {
                        viewModel.OnAppearing();
                    }
                }
            }
        }

        /// <summary>
        /// Leaves Tema and the color resources unchanged when there is no saved configuration or no
        /// selected profile; a missing person or client still reaches the helper with a null key.
        /// </summary>
        public void ConfigurarTema()
        {
            ConfiguracaoModel configuracao = _configuracao.Carregar();
            if (configuracao == null)
            {
                return;
            }
            if (configuracao.ObjPerfilSelecionado == null)
            {
                return;
            }
            Tema = configuracao.ObjPerfilSelecionado.ObjPessoa?.ObjCliente?.DsTemaChave;
            string corPadrao = GerenciadorCorHelper.Instance.GetCorPadrao(Tema);
            Application.Current.Resources["CorPrincipal"] = Color.FromHex(corPadrao);
            // Prefixes 99 as the alpha byte of an AARRGGBB hex string, so a six-digit color such
            // as 1A2B3C becomes 991A2B3C, about 60 percent opaque.
            Application.Current.Resources["CorPrincipalTransparente"] = Color.FromHex("99" + corPadrao);

            // The platform theme is pushed only when a theme key was found and PrimeiraExecucao is
            // true.
            if (this.PrimeiraExecucao && Tema != null)
            {
                var mainActivityService = Container.BeginLifetimeScope().Resolve<IMainPagePlatform>();
                if (mainActivityService != null)
                    mainActivityService.ConfigurarTema(Tema);
            }
        }

        void ConfigurarVariaveis()
        {
            var deviceInfoPlugin = DeviceInfoPlugin.Instance;
            var timeZoneService = Container.BeginLifetimeScope().Resolve<Interfaces.ITimeZone>();
            AppConfig.ApiDsIdDispositivo = deviceInfoPlugin.GetId();
            AppConfig.ApiDsPlataformaDispositivo = deviceInfoPlugin.GetPlataforma();
            AppConfig.ApiDsTipoDispositivo = deviceInfoPlugin.GetTipoDispositivo();
            AppConfig.ApiDsModeloDispositivo = deviceInfoPlugin.GetModelo();
            AppConfig.ApiDsVersaoDispositivo = deviceInfoPlugin.GetVersao();
            AppConfig.ApiDsTimezoneDispositivo = timeZoneService.GetTimeZoneId();
        }

        public void NavegarParaMensalidade()
        {
            // Queued to the main thread, so this returns before the page change finishes, and it
            // needs Run to have set _navigation.
            Device.BeginInvokeOnMainThread(async () => {
                await _navigation.ChangeDetail<MensalidadeViewModel>("Mensalidades", false);
            });
        }

        public void NavegarParaRecado()
        {
            Device.BeginInvokeOnMainThread(async () => {
                await _navigation.ChangeDetail<RecadoViewModel>("Recados", false);
            });
        }
    }
}
