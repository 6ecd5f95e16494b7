/*
 * Code-behind for a XAML page compiled at build time; it only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RotinaFiltroView : ContentPage
    {
        public RotinaFiltroView()
        {
            InitializeComponent();
        }
    }
}
