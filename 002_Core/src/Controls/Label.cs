using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// A label that marks unread content: while IsRead is false the text uses the FonteNaoLido
    /// font resource, and FontePadrao again once read. Read by default.
    /// </summary>
    public class Label : Xamarin.Forms.Label
    {
        public static readonly BindableProperty IsReadProperty =
            BindableProperty.Create(nameof(IsRead), typeof(bool), typeof(Label), true,
                propertyChanged: (bindable, oldValue, newValue) => ((Label)bindable).AplicarFonte());

        public bool IsRead
        {
            get => (bool)GetValue(IsReadProperty);
            set => SetValue(IsReadProperty, value);
        }

        private void AplicarFonte()
        {
            var chave = IsRead ? "FontePadrao" : "FonteNaoLido";
            var recursos = Application.Current?.Resources;
            if (recursos != null && recursos.TryGetValue(chave, out var fonte))
            {
                FontFamily = fonte is OnPlatform<string> porPlataforma ? (string)porPlataforma : fonte as string;
            }
        }
    }
}
