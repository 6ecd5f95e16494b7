/*
 * Code-behind for a page based on Controls.RootContentPage whose whole layout comes from its XAML,
 * compiled at build time.
 */
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Core.Converters;
using Core.Exceptions;
using Core.Fonts;
using Core.ViewModels;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvaliacaoInstitucionalView : Controls.RootContentPage
    {
        public AvaliacaoInstitucionalView()
        {
            // Creates the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
