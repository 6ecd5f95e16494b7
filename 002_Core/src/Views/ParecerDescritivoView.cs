/*
 * A page that adds nothing to RecursoWebView, so all its behavior is inherited.
 */
namespace Core.Views
{
    public partial class ParecerDescritivoView : RecursoWebView
    {
        public ParecerDescritivoView()
        {
            
        }
    }
}
