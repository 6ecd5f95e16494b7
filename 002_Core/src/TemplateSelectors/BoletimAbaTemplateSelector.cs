/*
 * Gives every item the one BoletimAbaEtapaCell template. It is created in the constructor, so each
 * call returns the same instance.
 */
using Xamarin.Forms;
using Core.Cells;

namespace Core.TemplateSelectors
{
    public class BoletimAbaTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate _abaEtapa;

        public BoletimAbaTemplateSelector()
        {
            _abaEtapa = new DataTemplate(typeof(BoletimAbaEtapaCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return _abaEtapa;
        }
    }
}
