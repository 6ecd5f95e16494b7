/*
 * Code-behind for a view whose XAML is compiled at build time.
 */
using Core.ViewModels;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RotinaView
    {
        /// <summary>
        /// InitializeComponent, generated from the XAML markup, builds the declared elements.
        /// </summary>
        public RotinaView() => InitializeComponent();
    }
}
