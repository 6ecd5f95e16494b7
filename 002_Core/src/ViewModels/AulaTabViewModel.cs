using Core.Interfaces;

namespace Core.ViewModels
{
    /// <summary>
    /// The Android tabbed lessons screen (AulaTabView). Adds no members, so behaviour is exactly
    /// AulaViewModel's; the tabs load each term through SelecionaItemFiltroCommand.
    /// </summary>
    public class AulaTabViewModel : AulaViewModel
    {
        public AulaTabViewModel(INavigationRepository navigation, IEtapaRepository etapa, IDisciplinaAulaRepository disciplinaAula, IConfiguracaoRepository configuracao) : base(navigation, etapa, disciplinaAula, configuracao)
        {
        }
    }
}
