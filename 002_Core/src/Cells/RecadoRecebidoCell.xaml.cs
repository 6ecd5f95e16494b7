/*
 * List cell from its XAML layout that pulses a tapped grid, shrinking then restoring it, and
 * ignores taps while a pulse runs.
 */
using Core.Cells;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecadoRecebidoCell : BindableViewCell
    {

        public RecadoRecebidoCell()
        {
            this.InitializeComponent();
        }

        private const int _animationTime = 100;
        /// <summary>
        /// Set during a pulse so repeated taps don't stack overlapping scale animations.
        /// </summary>
        private bool _animando = false;

        async void OnGridTapped(object sender, EventArgs e)
        {
            if (_animando)
                return;

            _animando = true;

            if (!(sender is Grid container))
                return;

            // Each step takes 100 ms, so a pulse lasts about 200 ms.
            await container.ScaleTo(.8, _animationTime);
            await container.ScaleTo(1, _animationTime);

            _animando = false;
        }
    }
}
