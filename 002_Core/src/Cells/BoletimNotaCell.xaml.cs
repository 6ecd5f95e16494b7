/*
 * Code-behind for a ViewCell whose layout is loaded from its build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoletimNotaCell : ViewCell
    {
        public BoletimNotaCell()
        {
            InitializeComponent();
        }
    }
}
