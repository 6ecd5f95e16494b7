/*
 * Declares no members of its own, so its behavior comes from RecursoWebView.
 */
namespace Core.Views
{
    public class GaleriaFotoView : RecursoWebView
    {
        public GaleriaFotoView()
        {
        }
    }
}
