/*
 * Declares the bindable properties of a text view that has no drawing logic of its own. The values
 * are kept in the bindable property store, where the platform renderer reads them and draws the
 * text and its links.
 */
using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// Text whose links can be opened; drawn by the platform renderer (Droid
    /// HyperLinkLabelRenderer), which reads Text, TextColor and FontSize.
    /// </summary>
    public class HyperLinkLabel : View
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(HyperLinkLabel), default(string));

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(HyperLinkLabel), Color.Default);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(HyperLinkLabel), 16d);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(HyperLinkLabel), default(string));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// The converter lets XAML give either a number or a named size such as "Small".
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }
    }
}
