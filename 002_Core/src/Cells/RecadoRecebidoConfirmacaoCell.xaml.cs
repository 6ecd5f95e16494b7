/*
 * Code-behind for a Xamarin.Forms list cell whose whole layout is defined in its compiled XAML.
 */
using Xamarin.Forms;
using Core.Controls;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecadoRecebidoConfirmacaoCell : ViewCell
    {
        public RecadoRecebidoConfirmacaoCell()
        {
            // Builds the cell's views from that XAML markup.
            InitializeComponent();
        }
    }
}
