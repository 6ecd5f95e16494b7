using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    /// <summary>
    /// The subjects with support material (MaterialApoioViewModel); a tap opens the subject's list.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialApoioView : ContentPage
    {
        public MaterialApoioView()
        {
            InitializeComponent();
        }
    }
}
