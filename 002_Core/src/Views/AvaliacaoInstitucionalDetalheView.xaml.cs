/*
 * Page code-behind whose constructor only builds the layout declared in its compiled XAML.
 */
using Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AvaliacaoInstitucionalDetalheView : ContentPage
	{
		public AvaliacaoInstitucionalDetalheView()
		{
			InitializeComponent();
		}
	}
}
