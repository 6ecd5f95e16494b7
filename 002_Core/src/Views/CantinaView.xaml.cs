/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds the controls declared in its
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Core.Controls;
using Core.Converters;
using Core.Fonts;

namespace Core.Views
{
    public partial class CantinaView : RootContentPage
    {
        public CantinaView()
        {
            InitializeComponent();
        }
    }
}
