/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace Core.Views {
    
    public partial class MaterialApoioDetalheView : ContentPage {

        public MaterialApoioDetalheView() {
            // Builds the controls declared in the XAML, so it must run before they are used.
            this.InitializeComponent();
        }
    }
}
