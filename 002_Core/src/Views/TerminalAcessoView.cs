/*
 * Defines a RecursoWebView subtype that adds no members and keeps all inherited behavior.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public class TerminalAcessoView : RecursoWebView
    {
        public TerminalAcessoView()
        {
        }
    }
}
