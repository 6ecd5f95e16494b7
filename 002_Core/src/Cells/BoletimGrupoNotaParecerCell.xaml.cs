/*
 * List cell whose entire layout is defined in its XAML and built by the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
	public partial class BoletimGrupoNotaParecerCell : ViewCell
	{
		public BoletimGrupoNotaParecerCell()
		{
			InitializeComponent();
		}
	}
}
