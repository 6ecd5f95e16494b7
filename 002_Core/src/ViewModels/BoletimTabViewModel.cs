/*
 * Defines a subtype of BoletimViewModel that adds no members or behavior of its own.
 */
using Core.Interfaces;

namespace Core.ViewModels
{
    public class BoletimTabViewModel : BoletimViewModel
    {
        /// <summary>
        /// Passes all four repositories to the base constructor, in order, with no extra setup.
        /// </summary>
        public BoletimTabViewModel(INavigationRepository navigation, IEtapaRepository etapa, IDisciplinaBoletimRepository disciplinaBoletim, IConfiguracaoRepository configuracao) : base(navigation, etapa, disciplinaBoletim, configuracao)
        {
        }

    }
}
