/*
 * Code-behind page whose constructor builds its controls from the XAML markup.
 */
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    public partial class BoletimDetalheView : Xamarin.Forms.ContentPage
    {
        public BoletimDetalheView()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
