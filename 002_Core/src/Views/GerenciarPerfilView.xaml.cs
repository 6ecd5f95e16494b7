/*
 * Code-behind for a RootContentPage whose XAML is compiled at build time.
 */
using Core.Controls;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GerenciarPerfilView : RootContentPage
    {
        public GerenciarPerfilView()
        {
            // Builds the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
