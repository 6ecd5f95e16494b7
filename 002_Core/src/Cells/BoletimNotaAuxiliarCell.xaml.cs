/*
 * ViewCell that only builds its XAML-defined layout when constructed; it holds no state or logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
	public partial class BoletimNotaAuxiliarCell : ViewCell
	{
		public BoletimNotaAuxiliarCell()
		{
			InitializeComponent();
		}
	}
}
