/*
 * Builds a segmented bar as a Grid with one star-width Label column per ItemsSource entry. Recriar
 * rebuilds the whole grid only when a new dictionary is assigned to ItemsSource. Pintar recolours
 * the segments whenever SelectedItem or Color changes, and also after each rebuild. A tap passes
 * the segment's key to ItemTappedCommand. The grid's background is Color, and it shows through the
 * one-unit spacing and padding as the borders between segments.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// A row of segments, one per ItemsSource entry (showing its Value). Tapping a segment runs
    /// ItemTappedCommand with the entry's Key; the highlighted segment follows SelectedItem, which
    /// the view model sets (one-way), so the control never writes it.
    /// </summary>
    public class SegmentedControl : ContentView
    {
        /// <summary>
        /// Only assigning a new dictionary runs Recriar. Adding entries to the dictionary already
        /// assigned does not, because Dictionary raises no change events.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(Dictionary<int, string>), typeof(SegmentedControl), propertyChanged: Recriar);

        /// <summary>
        /// The value is matched with Equals against the int keys, so it must be a boxed int: a long
        /// 1 does not match key 1.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SegmentedControl), propertyChanged: Pintar);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SegmentedControl), Color.Accent, propertyChanged: Pintar);

        public static readonly BindableProperty ItemTappedCommandProperty =
            BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(SegmentedControl));

        public Dictionary<int, string> ItemsSource { get => (Dictionary<int, string>)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public ICommand ItemTappedCommand { get => (ICommand)GetValue(ItemTappedCommandProperty); set => SetValue(ItemTappedCommandProperty, value); }

        /// <summary>
        /// Keeps each segment's key with its label, in column order, so Pintar can recolour them
        /// without searching the grid.
        /// </summary>
        private readonly List<KeyValuePair<int, Xamarin.Forms.Label>> _segmentos = new List<KeyValuePair<int, Xamarin.Forms.Label>>();
        private readonly Grid _grade = new Grid { ColumnSpacing = 1, RowSpacing = 0, Padding = 1 };

        public SegmentedControl()
        {
            Content = _grade;
            // No segments exist yet; this call only gives the grid its background colour.
            Pintar(this, null, null);
        }

        private static void Recriar(BindableObject bindable, object oldValue, object newValue)
        {
            var controle = (SegmentedControl)bindable;
            // All three collections are cleared together so the new segments start again at column
            // 0.
            controle._grade.Children.Clear();
            controle._grade.ColumnDefinitions.Clear();
            controle._segmentos.Clear();
            if (controle.ItemsSource != null)
            {
                foreach (var item in controle.ItemsSource)
                {
                    var chave = item.Key;
                    var segmento = new Xamarin.Forms.Label
                    {
                        Text = item.Value,
                        FontSize = 14,
                        Padding = new Thickness(5, 8),
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    };
                    var toque = new TapGestureRecognizer();
                    // Each handler captures the key of its own entry.
                    toque.Tapped += (sender, e) => controle.Tocar(chave);
                    segmento.GestureRecognizers.Add(toque);
                    controle._grade.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    // The column index is the number of segments added so far, so the entries fill
                    // columns 0, 1, 2 and onward in enumeration order.
                    controle._grade.Children.Add(segmento, controle._segmentos.Count, 0);
                    controle._segmentos.Add(new KeyValuePair<int, Xamarin.Forms.Label>(chave, segmento));
                }
            }
            // New labels start with no colours, so they are painted straight away.
            Pintar(bindable, null, null);
        }

        private void Tocar(int chave)
        {
            var command = ItemTappedCommand;
            // The highlight does not move on a tap; it follows SelectedItem only when the view
            // model sets it.
            if (command != null && command.CanExecute(chave))
            {
                command.Execute(chave);
            }
        }

        private static void Pintar(BindableObject bindable, object oldValue, object newValue)
        {
            var controle = (SegmentedControl)bindable;
            controle._grade.BackgroundColor = controle.Color;
            foreach (var segmento in controle._segmentos)
            {
                // Example: with Color blue, SelectedItem 2 and keys 1, 2 and 3, segment 2 is blue
                // with white text and the others are white with blue text. With no matching key,
                // every segment is white.
                var selecionado = Equals(controle.SelectedItem, segmento.Key);
                segmento.Value.BackgroundColor = selecionado ? controle.Color : Color.White;
                segmento.Value.TextColor = selecionado ? Color.White : controle.Color;
            }
        }
    }
}
