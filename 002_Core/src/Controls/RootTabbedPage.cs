using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// Base of the tabbed pages shown as a detail root (AulaTabView, BoletimTabView); a plain
    /// TabbedPage.
    /// </summary>
    public class RootTabbedPage : TabbedPage
    {
    }
}
