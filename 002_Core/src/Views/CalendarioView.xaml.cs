/*
 * Creates a CalendarioViewModel over CalendarioFake data, calls its Init, then makes it the page's
 * binding context.
 */
using Core.Fake;
using Core.ViewModels;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarioView
    {
        public CalendarioView()
        {
            InitializeComponent();

            var vm = new CalendarioViewModel(new CalendarioFake());

            vm.Init();

            // Set after Init is called, so bindings first read the view model after Init.
            BindingContext = vm;
        }
    }
}
