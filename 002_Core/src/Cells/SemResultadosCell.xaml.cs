/*
 * Holds an icon string and a message string as bindable properties and copies each one into a
 * child from the XAML, icoSemResultado and txtSemResultado. Setting Icon or Text, in code or
 * through a binding, stores the value. The property-changed callback registered with each
 * BindableProperty then writes that value into the matching child's Text. InitializeComponent runs
 * in the constructor before any value can be set, because the callbacks use those children.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Core.Fonts;

namespace Core.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SemResultadosCell : ContentView
    {
        #region [CONSTRUCTOR]

        public SemResultadosCell()
        {
            InitializeComponent();
        }

        #endregion

        #region [PROPERTIES]

        /// <summary>
        /// Defaults to an empty string. The changed callback fires only when the value differs, so
        /// leaving Icon unset keeps whatever the child shows from its markup.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(
            "Icon",
            typeof(string),
            typeof(SemResultadosCell),
            string.Empty,
            BindingMode.OneWay,
            null,
            WhenIconPropertyChanged);

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set
            {
                // The comparison is ordinal, so "A" and "a" count as different and both are
                // stored.
                if (string.Equals(Icon, value, StringComparison.Ordinal))
                    return;

                SetValue(IconProperty, value);
                OnPropertyChanged(nameof(Icon));
            }
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            "Text",
            typeof(string),
            typeof(SemResultadosCell),
            string.Empty,
            BindingMode.OneWay,
            null,
            WhenTextPropertyChanged);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                if (string.Equals(Text, value, StringComparison.Ordinal))
                    return;

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        #endregion

        #region [METHODS]

        static void WhenIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var cell = bindable as SemResultadosCell;
            if (cell == null) return;
            // A null value is ignored, so the child keeps its last text: setting Icon to "x" and
            // then to null still shows "x".
            if (newValue == null) return;

            cell.icoSemResultado.Text = newValue.ToString();
        }

        static void WhenTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var cell = bindable as SemResultadosCell;
            if (cell == null) return;
            // Text follows the same null rule as Icon, so a null Text does not clear the message
            // shown on txtSemResultado.
            if (newValue == null) return;

            cell.txtSemResultado.Text = newValue.ToString();
        }

        #endregion

    }
}
