using System;
using System.Globalization;

namespace Core.Converters
{
    /// <summary>
    /// A person's code → the URL of their photo, "{AppConfig.ApiRoboFotoPerfilUrl}/{cd_pessoa}"
    /// (as MenuViewModel builds it); no person → the placeholder image.
    /// </summary>
    public class CdPessoaToLinkImagemConverter : ConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is int cdPessoa && cdPessoa > 0 ? $"{AppConfig.ApiRoboFotoPerfilUrl}/{cdPessoa}" : "icon_placeholder.png";
    }
}
