/*
 * Code-behind for a RootContentPage whose content is declared in its paired XAML.
 */
using Core.Cells;
using Core.Controls;
using Core.Converters;
using Core.Fonts;
using Xamarin.Forms;

namespace Core.Views
{
    public partial class MensalidadeView : RootContentPage
    {
        public MensalidadeView()
        {
            // Builds the XAML-declared controls; named elements are usable only after this call.
            InitializeComponent();
        }
    }
}
