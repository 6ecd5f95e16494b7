using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// A list whose rows never stay selected (a conversation).
    /// </summary>
    public class NonSelectableListView : Xamarin.Forms.ListView
    {
        public NonSelectableListView()
        {
            ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem != null)
                {
                    SelectedItem = null;
                }
            };
        }

        /// <summary>
        /// ListView.ScrollTo with the parameter names the pages use.
        /// </summary>
        public new void ScrollTo(object item, ScrollToPosition scrollPosition, bool animated)
        {
            base.ScrollTo(item, scrollPosition, animated);
        }
    }
}
