/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Core.Behaviors;
using Core.Cells;
using Core.Controls;
using Core.Converters;
using Core.Effects;
using Core.Fonts;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaView : RootContentPage
    {
        public TarefaView()
        {
            // Loads the XAML markup; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
