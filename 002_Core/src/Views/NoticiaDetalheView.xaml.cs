/*
 * Xamarin.Forms page whose XAML layout is compiled at build time and loaded by its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticiaDetalheView : ContentPage
    {
        public NoticiaDetalheView()
        {
            InitializeComponent();
        }
    }
}
