/*
 * Subclass of RecursoWebView that adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public class MenuCustomizadoView : RecursoWebView
    {
        public MenuCustomizadoView()
        {
        }
    }
}
