/*
 * Code-behind for a compiled XAML content page whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoletimListaView : ContentPage
    {
        public BoletimListaView()
        {
            InitializeComponent();
        }
    }
}
