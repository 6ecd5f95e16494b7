/*
 * Code-behind for a content page whose layout is declared in XAML that is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Core.Behaviors;
using Core.Cells;
using Core.Controls;
using Core.Converters;
using Core.Fonts;

namespace Core.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class MaterialApoioListaView : ContentPage
  {
    #region Construtores
    public MaterialApoioListaView()
    {
      // Builds the controls declared in the XAML, so named elements are not available before this
      // call returns.
      InitializeComponent();
    }
    #endregion
  }
}
