/*
 * Declares a view model with no members of its own: it passes its six services to
 * RecursoWebViewModel and inherits all of its behavior.
 */
using Core.Interfaces;

namespace Core.ViewModels
{
    public class TerminalAcessoViewModel : RecursoWebViewModel
    {        
        public TerminalAcessoViewModel(IApiService api, IConfiguracaoRepository configuracao, IDiretorio diretorio,
            IArquivo arquivo, INavigationRepository navigation, IPermissao permissao) :
            base(api, configuracao, diretorio, arquivo, navigation, permissao)
        {            
        }
    }
}
