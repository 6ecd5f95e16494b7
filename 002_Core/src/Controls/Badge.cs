/*
 * Draws a count badge as a BoxView with a Label stacked on it in a single Grid cell. Each of the
 * five bindable properties calls Atualizar when it changes, and Atualizar repaints both children
 * from the current values. Changing any one property therefore refreshes the size, shape, colours,
 * text and visibility together.
 */
using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// A round box with a short count in it. Hidden while the count is empty or "0".
    /// </summary>
    public class Badge : ContentView
    {
        /// <summary>
        /// Changing any of these properties reruns Atualizar.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(Badge), default(string), propertyChanged: Atualizar);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Badge), Color.White, propertyChanged: Atualizar);

        public static readonly BindableProperty BoxColorProperty =
            BindableProperty.Create(nameof(BoxColor), typeof(Color), typeof(Badge), Color.Red, propertyChanged: Atualizar);

        public static readonly BindableProperty BoxWidthProperty =
            BindableProperty.Create(nameof(BoxWidth), typeof(double), typeof(Badge), 25d, propertyChanged: Atualizar);

        public static readonly BindableProperty BoxHeightProperty =
            BindableProperty.Create(nameof(BoxHeight), typeof(double), typeof(Badge), 25d, propertyChanged: Atualizar);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color BoxColor { get => (Color)GetValue(BoxColorProperty); set => SetValue(BoxColorProperty, value); }
        public double BoxWidth { get => (double)GetValue(BoxWidthProperty); set => SetValue(BoxWidthProperty, value); }
        public double BoxHeight { get => (double)GetValue(BoxHeightProperty); set => SetValue(BoxHeightProperty, value); }

        /// <summary>
        /// The children are built by field initialisers, which run before the constructor body, so
        /// they already exist when Atualizar first runs.
        /// </summary>
        private readonly BoxView _caixa = new BoxView();
        private readonly Xamarin.Forms.Label _texto = new Xamarin.Forms.Label
        {
            FontSize = 12,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };

        public Badge()
        {
            var grade = new Grid();
            grade.Children.Add(_caixa);
            grade.Children.Add(_texto);
            Content = grade;
            // Property-changed callbacks do not fire for default values, so this call is what
            // applies the defaults.
            Atualizar(this, null, null);
        }

        private static void Atualizar(BindableObject bindable, object oldValue, object newValue)
        {
            var badge = (Badge)bindable;
            // Content is not the grid until the constructor sets it, and the constructor only
            // calls Atualizar after doing so.
            if (badge.Content == null) { return; }
            badge._caixa.Color = badge.BoxColor;
            badge._caixa.WidthRequest = badge.BoxWidth;
            badge._caixa.HeightRequest = badge.BoxHeight;
            // The radius is half the shorter side: 25×25 gives 12.5, a circle, and 40×25 gives
            // 12.5, a pill with round ends.
            badge._caixa.CornerRadius = new CornerRadius(System.Math.Min(badge.BoxWidth, badge.BoxHeight) / 2);
            badge._texto.Text = badge.Text;
            badge._texto.TextColor = badge.TextColor;
            // The whole grid is hidden for null, "" and exactly "0". Text such as "00" or " " is
            // still shown.
            badge.Content.IsVisible = !string.IsNullOrEmpty(badge.Text) && badge.Text != "0";
        }
    }
}
