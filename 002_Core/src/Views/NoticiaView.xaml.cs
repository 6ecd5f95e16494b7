/*
 * Code-behind for a page derived from RootContentPage, whose layout is declared in its XAML
 * markup.
 */
using Core.Cells;
using Core.Converters;
using Core.Controls;
using Core.Effects;
using Core.Fonts;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ListView = Core.Controls.ListView;

namespace Core.Views
{
    public partial class NoticiaView : RootContentPage
    {        
        public NoticiaView()
        {
            // Builds the controls declared in the XAML; it must run before any of them are used.
            InitializeComponent();
        }
    }
}
