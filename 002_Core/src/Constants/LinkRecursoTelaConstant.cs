/*
 * Upper-case, underscore-separated keys naming four screen resources; the same names reappear with
 * a MENU- prefix in MenuConstant.
 */
namespace Core.Constants
{
    public class LinkRecursoTelaConstant
    {
        public const string GaleriaFoto = "GALERIA_FOTO";
        public const string TerminalAcesso = "TERMINAL_ACESSO";
        public const string ParecerDescritivo = "PARECER_DESCRITIVO";
        public const string MenuCustomizado = "MENU_CUSTOMIZADO";
    }
}
