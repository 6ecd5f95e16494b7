/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class CantinaFiltroView : ContentPage
  {
    public CantinaFiltroView()
    {
      // Creates the XAML-declared controls; they are unavailable before this call.
      InitializeComponent();
    }
  }
}
