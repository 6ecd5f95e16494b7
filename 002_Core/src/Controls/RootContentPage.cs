using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// Base of the pages shown as a detail root; a plain ContentPage.
    /// </summary>
    public class RootContentPage : ContentPage
    {
    }
}
