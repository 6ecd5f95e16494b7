using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Humanizer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Converters
{
    /// <summary>
    /// Base of the converters the XAML names. Each works as an element (<c>&lt;converters:X/&gt;</c>)
    /// and as markup (<c>{converters:X}</c>, which returns the converter itself). Every binding is
    /// one-way to the view, so only Convert is implemented. Text is formatted in
    /// CultureInfo.CurrentCulture (pt-BR once App.Run sets it), as the bindings' StringFormat is;
    /// the culture Forms hands a converter is the UI culture, so it is not used.
    /// </summary>
    [AcceptEmptyServiceProvider]
    public abstract class ConverterBase : IValueConverter, IMarkupExtension<IValueConverter>
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();

        public IValueConverter ProvideValue(IServiceProvider serviceProvider) => this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;

        /// <summary>
        /// A resource of the running app (App.xaml, or replaced at run time), null without one.
        /// </summary>
        protected static object Recurso(string chave)
            => Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(chave, out var valor) ? valor : null;

        protected static Color Cor(string chave, Color padrao) => Recurso(chave) is Color cor ? cor : padrao;

        /// <summary>
        /// Null, or a string that is empty or only blanks: nothing to show.
        /// </summary>
        protected static bool Vazio(object valor) => valor == null || (valor is string texto && string.IsNullOrWhiteSpace(texto));

        /// <summary>
        /// Text on one line: runs of blanks and line breaks become one space.
        /// </summary>
        protected static string UmaLinha(string texto) => Regex.Replace(texto ?? string.Empty, @"\s+", " ").Trim();

        /// <summary>
        /// A size in bytes, humanized with one decimal at most ("512 B", "1,5 KB", "2 MB" in pt);
        /// a negative (unknown) size gives no text.
        /// </summary>
        protected static string Tamanho(long bytes) => bytes < 0 ? string.Empty : bytes == 0 ? "0 B" : bytes.Bytes().Humanize("0.#");
    }
}
