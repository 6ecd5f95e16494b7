/*
 * Xamarin.Forms page whose content is defined in paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    public partial class AulaListaView : ContentPage
    {
        public AulaListaView()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
