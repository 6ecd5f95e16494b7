/*
 * Code-behind for a ViewCell; its constructor only builds the layout from compiled XAML.
 */
using Core.Controls;
using Core.Fonts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItemCell : ViewCell
    {
        public MenuItemCell()
        {
            InitializeComponent();
        }
    }
}
