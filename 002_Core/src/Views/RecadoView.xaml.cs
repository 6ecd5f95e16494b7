/*
 * Code-behind for a compiled XAML page built on RootContentPage.
 */
using Core.Controls;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class RecadoView : RootContentPage {
        /// <summary>
        /// InitializeComponent creates the markup-defined elements; without it the page stays
        /// empty.
        /// </summary>
        public RecadoView () {
			InitializeComponent ();
		}
	}
}
