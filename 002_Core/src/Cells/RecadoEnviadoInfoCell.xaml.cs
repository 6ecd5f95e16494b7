/*
 * List cell whose layout is defined in its XAML, compiled ahead of time.
 */
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecadoEnviadoInfoCell : Xamarin.Forms.ViewCell
    {
        public RecadoEnviadoInfoCell()
        {
            // Loads the XAML-defined content into this cell.
            InitializeComponent();
        }
    }
}
