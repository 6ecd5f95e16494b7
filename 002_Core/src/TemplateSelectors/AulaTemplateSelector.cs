/*
 * Gives every list item, whatever its type or value, the single AulaCell template. That template
 * is built once in the constructor and reused on every call.
 */
using Xamarin.Forms;
using Core.Cells;

namespace Core.TemplateSelectors
{
    public class AulaTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate _aula;

        public AulaTemplateSelector()
        {
            _aula = new DataTemplate(typeof(AulaCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return _aula;
        }
    }
}
