/*
 * Xamarin.Forms list cell whose view tree is defined in XAML.
 */
using Xamarin.Forms;

namespace Core.Cells
{
    public partial class MenuItemCustomizadoCell : ViewCell
    {
        public MenuItemCustomizadoCell()
        {
            // Must run first; it builds the XAML-declared child views.
            InitializeComponent();
        }
    }
}
