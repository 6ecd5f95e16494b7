/*
 * ViewCell code-behind; the constructor builds the cell's visual tree from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoletimNotaParecerCell : ViewCell
    {
        public BoletimNotaParecerCell()
        {
            InitializeComponent();
        }
    }
}
