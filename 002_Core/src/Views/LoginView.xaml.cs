/*
 * Login page built from compiled XAML and shown without a navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Core.Controls;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : RootContentPage
    {
        public LoginView()
        {
            InitializeComponent();

            // Only takes effect when this page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
