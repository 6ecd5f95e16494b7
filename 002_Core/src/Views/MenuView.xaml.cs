using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    /// <summary>
    /// The Master of the main MasterDetailPage: the selected profile's header and the grouped
    /// menu (MenuViewModel). A Master needs a Title, so the binding falls back to "Menu".
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuView : ContentPage
    {
        public MenuView()
        {
            InitializeComponent();
        }
    }
}
