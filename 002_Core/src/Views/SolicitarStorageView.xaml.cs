/*
 * XAML page with its navigation bar hidden and each back button press swallowed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitarStorageView : ContentPage
    {
        public SolicitarStorageView()
        {
            InitializeComponent();
            // Hiding the bar also removes the bar's back arrow.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
