/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Core.Converters;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RotinaDetalheView : ContentPage
    {
        public RotinaDetalheView()
        {
            // Builds the XAML-defined content; named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
