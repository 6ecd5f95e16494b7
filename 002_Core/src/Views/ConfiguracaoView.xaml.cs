using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    /// <summary>
    /// The settings list (ConfiguracaoViewModel): clear data, about, sign out.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfiguracaoView : ContentPage
    {
        public ConfiguracaoView()
        {
            InitializeComponent();
        }
    }
}
