/*
 * Starts the Android host: it initialises Forms and the current-activity plugin, builds the
 * Autofac container, hands it to a new App and loads that App. Notification extras from the
 * launching intent, and from any later intent delivered to the running activity, become a string
 * dictionary for the push-notification receiver service. The activity registers itself in the
 * container as IMainPagePlatform and IDeviceInfoId, so shared code can reach the status bar colour
 * and the Android ID through those interfaces. Shared code also receives activity results through
 * the ActivityResult event.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Autofac;
using Core.Helpers;
using Core.Interfaces;
using Core.Plugins;
using Core.Repositories;
using Plugin.CurrentActivity;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Core.Droid
{
    /// <summary>
    /// With SingleTop, a notification tap that targets this activity while it is on top reaches
    /// OnNewIntent instead of creating another instance. The listed configuration changes do not
    /// recreate the activity, so rotating does not rerun OnCreate and rebuild the App.
    /// </summary>
    [Activity(Name = "com.talvaren.app.MainActivity", Label = "Talvaren", Icon = "@drawable/logo_app", MainLauncher = true, LaunchMode = LaunchMode.SingleTop,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : FormsAppCompatActivity, IMainPagePlatform, IDeviceInfoId
    {
        /// <summary>
        /// Every activity result reaches every subscriber, so each handler must pick out its own by
        /// the request code.
        /// </summary>
        public event Action<int, Result, Intent> ActivityResult;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Both inits come before the App is created, because the App and its pages use Forms
            // and the current activity.
            Forms.Init(this, savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            var app = new App();
            app.Run(CriarContainer());
            LoadApplication(app);

            // When a tap cold-starts the app, the notification data arrives on the launching
            // intent.
            ReceberNotificacao(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Activity.Intent still holds the first intent unless SetIntent is called, so the new
            // intent is passed on directly.
            ReceberNotificacao(intent);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ActivityResult?.Invoke(requestCode, resultCode, data);
        }

        public void ConfigurarTema(string dsTemaChave)
        {
            Window.SetStatusBarColor(Color.FromHex(GerenciadorCorHelper.Instance.GetCorPadrao(dsTemaChave)).ToAndroid());
        }

        public string GetId()
        {
            return Settings.Secure.GetString(ContentResolver, Settings.Secure.AndroidId);
        }

        /// <summary>
        /// A tapped notification opens this activity with the message's data as extras.
        /// </summary>
        async void ReceberNotificacao(Intent intent)
        {
            var extras = intent?.Extras;
            // No extras, or an empty bundle, means an ordinary launch with nothing to redirect.
            if (extras == null || extras.IsEmpty) return;

            // Every extra is read as a string, so a value stored with another type comes through
            // as null.
            var parametros = extras.KeySet().ToDictionary(chave => chave, chave => extras.GetString(chave));
            await App.Container.BeginLifetimeScope().Resolve<IPushNotificationParameterReceiverService>().ReceiveAndRedirectAsync(parametros);
        }

        IContainer CriarContainer()
        {
            var core = typeof(App).Assembly;
            var builder = new ContainerBuilder();

            // Fakes first: where a real implementation exists, it is registered later and wins.
            builder.RegisterAssemblyTypes(core).Where(t => t.Namespace == "Core.Fake").AsImplementedInterfaces();
            builder.RegisterAssemblyTypes(core).Where(t => t.Namespace == "Core.Services" || t.Namespace == "Core.Services.Databases").AsImplementedInterfaces();
            // View models are registered as their own types, with no interfaces, so they are
            // resolved by their concrete class.
            builder.RegisterAssemblyTypes(core).Where(t => t.Name.EndsWith("ViewModel"));
            builder.RegisterType<MessageRepository>().As<IMessageRepository>();
            // One navigation repository is shared by the whole app; the other registrations use
            // the Autofac default and give a new instance on each resolve.
            builder.RegisterType<NavigationRepository>().As<INavigationRepository>().SingleInstance();
            builder.RegisterType<PermissaoPlugin>().As<IPermissao>();

            // Android services are registered after the core and fake ones, so they take over any
            // interface those also implement.
            builder.RegisterAssemblyTypes(typeof(MainActivity).Assembly).Where(t => t.Namespace == "Core.Droid.Services").AsImplementedInterfaces();
            builder.RegisterInstance(this).As<IMainPagePlatform>().As<IDeviceInfoId>();

            return builder.Build();
        }
    }
}
