/*
 * Tests the item with is in this order: ProvaDTO gets BoletimNotaCell, MediaModel gets
 * BoletimNotaAuxiliarCell and ParecerDescritivoModel gets BoletimNotaParecerCell. Subclasses match
 * their base type's branch. Any other item, including null, gets no template.
 */
using Xamarin.Forms;
using Core.Models;
using Core.Cells;
using Core.DTOs;

namespace Core.TemplateSelectors
{
    public class BoletimTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate _nota;
        readonly DataTemplate _notaAuxiliar;
        readonly DataTemplate _notaParecer;

        public BoletimTemplateSelector()
        {
            _nota = new DataTemplate(typeof(BoletimNotaCell));
            _notaAuxiliar = new DataTemplate(typeof(BoletimNotaAuxiliarCell));
            _notaParecer = new DataTemplate(typeof(BoletimNotaParecerCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is ProvaDTO)
            {
                return _nota;
            }

            if (item is MediaModel)
            {
                return _notaAuxiliar;
            }

            if (item is ParecerDescritivoModel)
            {
                return _notaParecer;
            }

            return null;
        }
    }
}
