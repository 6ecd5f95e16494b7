using System.Windows.Input;
using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// A list whose tap runs ItemTappedCommand with the tapped item (the view models' commands are
    /// typed by the item) and then clears the selection, so the same row can be tapped again.
    /// </summary>
    public class ListView : Xamarin.Forms.ListView
    {
        public static readonly BindableProperty ItemTappedCommandProperty =
            BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(ListView));

        public ICommand ItemTappedCommand
        {
            get => (ICommand)GetValue(ItemTappedCommandProperty);
            set => SetValue(ItemTappedCommandProperty, value);
        }

        public ListView()
        {
            ItemTapped += (sender, e) =>
            {
                var command = ItemTappedCommand;
                if (command != null && command.CanExecute(e.Item))
                {
                    command.Execute(e.Item);
                }
                SelectedItem = null;
            };
        }
    }
}
