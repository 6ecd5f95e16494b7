/*
 * Adds nothing to RecursoWebViewModel; its constructor passes all six services through unchanged.
 */
using Core.Interfaces;

namespace Core.ViewModels
{
	public class GaleriaFotoViewModel : RecursoWebViewModel
	{
		public GaleriaFotoViewModel(IApiService api, IConfiguracaoRepository configuracao, IDiretorio diretorio, IArquivo arquivo, INavigationRepository navigation, IPermissao permissao) : base(api, configuracao, diretorio, arquivo, navigation, permissao) { }
	}
}
