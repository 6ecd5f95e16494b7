/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its XAML, compiled at
 * build time.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MensalidadeDetalheView : ContentPage
    {
        public MensalidadeDetalheView()
        {
            // Creates the controls declared in the XAML; they cannot be used before this call.
            InitializeComponent();
        }
    }
}
