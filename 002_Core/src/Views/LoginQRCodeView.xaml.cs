using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace Core.Views
{
    /// <summary>
    /// Hosts the scanner built by LoginViewModel (pushed by NavigationRepository.PushQRCodeAsync,
    /// with no view model). Scanning runs only while the page is shown; the view model's result
    /// handler pops the page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginQRCodeView : ContentPage
    {
        private ZXingScannerView _scanner;

        public LoginQRCodeView()
        {
            InitializeComponent();
        }

        public void Init(ZXingScannerView scanner)
        {
            _scanner = scanner;
            Content = scanner;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (_scanner != null)
            {
                _scanner.IsScanning = true;
            }
        }

        protected override void OnDisappearing()
        {
            if (_scanner != null)
            {
                _scanner.IsScanning = false;
            }
            base.OnDisappearing();
        }
    }
}
