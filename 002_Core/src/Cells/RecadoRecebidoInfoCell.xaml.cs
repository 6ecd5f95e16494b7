/*
 * A list cell that briefly shrinks its tapped grid and restores it, ignoring taps while that pulse
 * runs.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class RecadoRecebidoInfoCell : BindableViewCell
  {
    const int _animationTime = 100;
    /// <summary>
    /// True while the pulse runs, so overlapping taps return early.
    /// </summary>
    bool _animando = false;

    public RecadoRecebidoInfoCell()
    {
      InitializeComponent();
    }

    async void OnGridTapped(object sender, EventArgs e)
    {
      if (_animando)
      {
        return;
      }
      _animando = true;
      Grid grid = (sender as Grid);
      if (grid == null)
      {
        return;
      }
      // Each awaited step lasts 100 ms, so a pulse takes about 200 ms.
      await grid.ScaleTo(0.8, _animationTime);
      await grid.ScaleTo(1, _animationTime);
      _animando = false;
    }
  }
}
