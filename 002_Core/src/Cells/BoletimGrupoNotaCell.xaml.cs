/*
 * Xamarin.Forms list cell with no code of its own; the layout comes from its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
	public partial class BoletimGrupoNotaCell : ViewCell
	{
		public BoletimGrupoNotaCell()
		{
			InitializeComponent();
		}
	}
}
