/*
 * Adds no behaviour of its own; all loading comes from RecursoWebViewModel, and MenuViewModel
 * selects the screen through the "tela" parameter it passes.
 */
using Core.DTOs;
using Core.Helpers;
using Core.Interfaces;

namespace Core.ViewModels
{
    public class ParecerDescritivoViewModel : RecursoWebViewModel
    {
        public ParecerDescritivoViewModel(
            IApiService api,
            IConfiguracaoRepository configuracao,
            IDiretorio diretorio,
            IArquivo arquivo,
            INavigationRepository navigation,
            IPermissao permissao)

            : base(api,
                configuracao,
                diretorio,
                arquivo,
                navigation,
                permissao)
        {

        }
    }
}
