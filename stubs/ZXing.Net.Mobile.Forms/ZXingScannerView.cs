// Stand-in for the ZXing.Net.Mobile.Forms package (not served here): the scanner view that
// Core's LoginViewModel builds. ZXing.Result and BarcodeFormat come from the served ZXing.Net.
// The camera is the phone's: it hands results in through RaiseScanResult; nothing decodes images.
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);
        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        public ZXingScannerView()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>Camera on. Off by default, as in the real view: the page showing it turns it on.</summary>
        public bool IsScanning { get => (bool)GetValue(IsScanningProperty); set => SetValue(IsScanningProperty, value); }

        /// <summary>Results are delivered only while true (default true).</summary>
        public bool IsAnalyzing { get => (bool)GetValue(IsAnalyzingProperty); set => SetValue(IsAnalyzingProperty, value); }

        /// <summary>
        /// The camera read <paramref name="result"/>: raises OnScanResult, on the calling thread,
        /// only while IsScanning and IsAnalyzing. Returns whether it was delivered.
        /// </summary>
        public bool RaiseScanResult(Result result)
        {
            if (!IsScanning || !IsAnalyzing) return false;
            OnScanResult?.Invoke(result);
            return true;
        }
    }
}
