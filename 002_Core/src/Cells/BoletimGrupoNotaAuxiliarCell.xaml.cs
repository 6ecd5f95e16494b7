using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Cells
{
	public partial class BoletimGrupoNotaAuxiliarCell : ViewCell
	{
		/// <summary>
		/// Header of the averages group (Template NotaAuxiliar); binds only TituloEsquerda, as the
		/// other group headers do.
		/// </summary>
		public BoletimGrupoNotaAuxiliarCell()
		{
			InitializeComponent();
		}
	}
}
