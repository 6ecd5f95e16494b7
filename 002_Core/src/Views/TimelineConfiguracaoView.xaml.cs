/*
 * Code-behind for a XAML content page whose constructor only loads the compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimelineConfiguracaoView : ContentPage
    {
        public TimelineConfiguracaoView()
        {
            InitializeComponent();
        }
    }
}
