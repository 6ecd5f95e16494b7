/*
 * Code-behind for a plain ContentPage whose constructor only loads the layout declared in its
 * compiled XAML.
 */
using Autofac;
using Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoasVindasView : ContentPage
    {
        public BoasVindasView()
        {
            InitializeComponent();
        }
    }
}
