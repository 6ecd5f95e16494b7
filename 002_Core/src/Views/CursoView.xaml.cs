/*
 * Code-behind for a RootContentPage whose layout is built from its XAML markup.
 */
using Core.Controls;

namespace Core.Views
{
    public partial class CursoView : RootContentPage
    {
        public CursoView()
        {
            InitializeComponent();
        }
    }
}
