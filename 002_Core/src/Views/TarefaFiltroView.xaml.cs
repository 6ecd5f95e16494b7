/*
 * Xamarin.Forms page code-behind whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaFiltroView : ContentPage
    {
        public TarefaFiltroView()
        {
            // Builds the XAML-declared controls; they are null until this runs.
            InitializeComponent();
        }
    }
}
