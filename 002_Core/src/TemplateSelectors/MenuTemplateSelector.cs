/*
 * Picks a menu cell from the integer MenuDTO.Template: 0 gives MenuItemCell, 1 gives MenuCursoCell
 * and 2 gives MenuItemCustomizadoCell. Items that are not a MenuDTO, and any Template value other
 * than 0, 1 or 2, such as 3, get null.
 */
using Xamarin.Forms;
using Core.Cells;
using Core.DTOs;

namespace Core.TemplateSelectors
{
    public class MenuTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate _item;
        readonly DataTemplate _curso;
        readonly DataTemplate _itemCustomizado;

        public MenuTemplateSelector()
        {
            _item = new DataTemplate(typeof(MenuItemCell));
            _curso = new DataTemplate(typeof(MenuCursoCell));
            _itemCustomizado = new DataTemplate(typeof(MenuItemCustomizadoCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is MenuDTO vm)
            {
                if (vm.Template == 0)
                {
                    return _item;
                }

                if (vm.Template == 1)
                {
                    return _curso;
                }

                if (vm.Template == 2)
                {
                    return _itemCustomizado;
                }
            }

            return null;
        }
    }
}
