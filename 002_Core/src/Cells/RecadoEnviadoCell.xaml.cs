/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from its XAML.
 */
using Xamarin.Forms;

namespace Core.Cells
{
    public partial class RecadoEnviadoCell : ViewCell
    {
        public RecadoEnviadoCell()
        {
            // Loads the XAML-defined views, which the cell has no content without.
            InitializeComponent();
        }
    }
}
