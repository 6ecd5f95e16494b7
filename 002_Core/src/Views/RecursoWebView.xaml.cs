using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Core.ViewModels;
using Core.Controls;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RecursoWebView : RootContentPage
	{
        public RecursoWebView ()
		{
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            var vm = this.BindingContext as RecursoWebViewModel;

            // Without the expected view model, default back handling applies.
            if (vm == null)
                return base.OnBackButtonPressed();

            // PodeVoltarNavegacao is filled in by the WebView through a OneWayToSource binding in
            // the XAML. Going back in the web view consumes the press, so the page stays.
            if (vm.PodeVoltarNavegacao() && vm.VoltarNavegacaoCommand.CanExecute(null))
            {
                vm.VoltarNavegacaoCommand.Execute(null);
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }
}
