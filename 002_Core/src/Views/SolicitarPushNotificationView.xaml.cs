/*
 * XAML page without a navigation bar, which the device back button cannot leave.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitarPushNotificationView : ContentPage
    {
        public SolicitarPushNotificationView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Consuming the press keeps this page on the navigation stack.
            return true;
        }
    }
}
