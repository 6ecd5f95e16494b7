/*
 * Code-behind for a XAML page based on RootContentPage, which adds no logic beyond loading its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Core.Controls;
using Core.Cells;
using Core.Fonts;
using Core.Effects;
using Core.Converters;
namespace Core.Views
{
    public partial class TimelineView : RootContentPage
    {
        /// <summary>
        /// InitializeComponent builds the elements declared in the page's XAML.
        /// </summary>
        public TimelineView () =>
            InitializeComponent ();
    }
}
