using Xamarin.Forms;

namespace Core.Cells
{
    /// <summary>
    /// A ViewCell that also carries the list's binding context (the page's view model), set on its
    /// DataTemplate by the template selector, so a cell can bind the page's commands while its own
    /// BindingContext is the item.
    /// </summary>
    public class BindableViewCell : ViewCell
    {
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(
            nameof(ParentBindingContext),
            typeof(object),
            typeof(BindableViewCell));

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }
    }
}
