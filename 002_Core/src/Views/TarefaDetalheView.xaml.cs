/*
 * Xamarin.Forms page that only loads its layout from paired XAML.
 */
using Xamarin.Forms;

namespace Core.Views
{
	public partial class TarefaDetalheView : ContentPage
	{
		public TarefaDetalheView()
		{
			// Builds the XAML-declared controls; without it the page is empty.
			InitializeComponent();
		}
	}
}
