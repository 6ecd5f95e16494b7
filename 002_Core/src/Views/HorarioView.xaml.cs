/*
 * Code-behind for a XAML page, compiled at build time, that derives from RootContentPage.
 */
using Core.Controls;
using Core.Converters;
using Xamarin.Forms;
using Core.Cells;
using Core.Fonts;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HorarioView : RootContentPage
	{
		public HorarioView()
		{
			// Builds the controls declared in the XAML; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
