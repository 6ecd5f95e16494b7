/*
 * Xamarin.Forms page code-behind whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoletimView : ContentPage
    {
        public BoletimView()
        {
            // Builds the controls declared in XAML; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
