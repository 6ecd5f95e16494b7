/*
 * Page code-behind that only loads its compiled XAML layout.
 */
using Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AulaView : ContentPage
	{
		public AulaView()
		{
			InitializeComponent();
		}
	}
}
