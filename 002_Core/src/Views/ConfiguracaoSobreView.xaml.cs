/*
 * Code-behind for a XAML-defined Xamarin.Forms view, with its XAML compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfiguracaoSobreView
    {
        public ConfiguracaoSobreView()
        {
            // Builds the XAML element tree, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
