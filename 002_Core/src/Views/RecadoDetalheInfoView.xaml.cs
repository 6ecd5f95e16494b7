/*
 * Code-behind for a plain ContentPage whose content comes from its XAML markup.
 */
using Core.Cells;
using Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    public partial class RecadoDetalheInfoView : ContentPage
    {
        public RecadoDetalheInfoView()
        {
            // Loads the declared layout; no other setup happens.
            InitializeComponent();
        }
    }
}
