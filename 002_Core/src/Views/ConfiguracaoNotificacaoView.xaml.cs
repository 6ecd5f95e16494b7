/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in XAML.
 */
namespace Core.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ConfiguracaoNotificacaoView : ContentPage
    {
        public ConfiguracaoNotificacaoView()
        {
            // Builds the XAML-declared controls, which must exist before anything uses them.
            InitializeComponent();
        }
    }
}
