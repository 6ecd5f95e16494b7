/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatriculaView : ContentPage
    {
        public MatriculaView()
        {
            // Builds the page elements declared in XAML; without it the page stays empty.
            InitializeComponent();
        }
    }
}
