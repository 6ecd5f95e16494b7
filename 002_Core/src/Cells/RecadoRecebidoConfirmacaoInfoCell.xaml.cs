/*
 * Another Xamarin.Forms list cell whose views come entirely from its paired compiled XAML.
 */
using Xamarin.Forms;
using Core.Controls;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecadoRecebidoConfirmacaoInfoCell : ViewCell
    {
        public RecadoRecebidoConfirmacaoInfoCell()
        {
            // There is no other logic here, so the XAML alone decides what this cell shows.
            InitializeComponent();
        }
    }
}
