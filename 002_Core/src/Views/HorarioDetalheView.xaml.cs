/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    public partial class HorarioDetalheView : ContentPage
    {
        public HorarioDetalheView()
        {
            // Builds the page's controls from the XAML markup.
            InitializeComponent();
        }
    }
}
