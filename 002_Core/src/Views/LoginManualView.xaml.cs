/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout without a navigation bar.
 */
using Core.Controls;
using Core.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    public partial class LoginManualView : ContentPage
    {
        public LoginManualView()
        {
            InitializeComponent();

            // Hides the bar only while this page sits inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
