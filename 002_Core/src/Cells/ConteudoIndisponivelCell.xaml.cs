/*
 * A ContentView rather than a ViewCell, whose layout the constructor loads from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConteudoIndisponivelCell : ContentView
    {
        public ConteudoIndisponivelCell()
        {
            InitializeComponent();
        }
    }
}
