/*
 * Code-behind for a ViewCell whose compiled XAML layout is loaded by its constructor.
 */
using Core.Fonts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuCursoCell : ViewCell
    {
        public MenuCursoCell()
        {
            InitializeComponent();
        }
    }
}
