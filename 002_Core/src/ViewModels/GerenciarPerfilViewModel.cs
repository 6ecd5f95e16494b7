/*
 * Manages stored profiles. It lists them, lets the user delete any profile that is not active, and
 * starts the login flow to add another. Init sets a platform-specific hint and loads the profiles,
 * passing in the active one; Reload repeats Init. Deleting a profile goes through three checks
 * before anything is removed: the active profile must have an enrollment, the chosen profile must
 * not be the selected one, and the user must confirm. Only then are the profile and its person
 * removed and the row dropped from the list.
 */
using Core.DTOs;
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
	public class GerenciarPerfilViewModel : BaseViewModel
	{
		#region Fields
		private readonly INavigationRepository _navigation;
		private readonly IMessageRepository _message;
		private readonly IPerfilRepository _perfil;
		private readonly IPessoaRepository _pessoa;
		private readonly IConfiguracaoRepository _configuracao;
		private ConfiguracaoModel _configuracaoModel;
		#endregion

		#region Properties
		private ObservableCollection<PerfilDTO> _perfis;
		public ObservableCollection<PerfilDTO> Perfis
		{
			get => _perfis;
			set
			{
				if (Equals(_perfis, value))
					return;
				_perfis = value;
				OnPropertyChanged(nameof(Perfis));
			}
		}

		private string _textoCabecalho;
		public string TextoCabecalho
		{
			get => _textoCabecalho;
			set
			{
				if (string.Equals(_textoCabecalho, value, System.StringComparison.Ordinal))
					return;

				_textoCabecalho = value;
				OnPropertyChanged(nameof(TextoCabecalho));
			}
		}


		private Command _apagaPerfilCommand;
		public Command ApagaPerfilCommand
		{
			get => _apagaPerfilCommand;
			private set
			{
				if (Equals(_apagaPerfilCommand, value))
					return;
				_apagaPerfilCommand = value;
				OnPropertyChanged(nameof(ApagaPerfilCommand));
			}
		}

		private Command _adicionaPerfilCommand;
		public Command AdicionaPerfilCommand
		{
			get => _adicionaPerfilCommand;
			private set
			{
				if (Equals(_adicionaPerfilCommand, value))
					return;
				_adicionaPerfilCommand = value;
				OnPropertyChanged(nameof(AdicionaPerfilCommand));
			}
		}
		#endregion

		#region Constructors

		public GerenciarPerfilViewModel(
			INavigationRepository navigation,
			IMessageRepository message,
			IPerfilRepository perfil,
			IPessoaRepository pessoa,
			IConfiguracaoRepository configuracao)
		{
			_navigation = navigation;
			_message = message;
			_perfil = perfil;
			_pessoa = pessoa;
			_configuracao = configuracao;

			ApagaPerfilCommand = new Command<PerfilDTO>(async perfilDTO => await ApagaPerfil(perfilDTO));
			AdicionaPerfilCommand = new Command(async () => await AdicionaPerfil());
		}
		#endregion

		#region Methods
		public override void Init()
		{
			// Only iOS and Android get a hint; on any other platform TextoCabecalho stays unset.
			if (Device.RuntimePlatform == "iOS")
				TextoCabecalho = "Arraste os perfis listados para poder excluí-los do app. Lembre-se que não é possível excluir o perfil ativo.";
			else if (Device.RuntimePlatform == "Android")
				TextoCabecalho = "Pressione e segure os perfis listados para poder excluí-los do app. Lembre-se que não é possível excluir o perfil ativo.";

			_configuracaoModel = _configuracao.Carregar();

			// The active profile is passed along with the request. ApagaPerfil relies on each
			// row's SnSelecionado to refuse deleting that profile.
			Perfis = new ObservableCollection<PerfilDTO>(_perfil.CarregarDadosGerenciamento(_configuracaoModel.ObjPerfilSelecionado));
		}

		/// <summary>
		/// Rebuilds the list when the kept page is shown again, e.g. after a profile was added.
		/// </summary>
		public override void Reload() => Init();

		private async Task ApagaPerfil(PerfilDTO perfilDTO)
		{
			// This checks the active profile, not the one being deleted. A configuration that was
			// never loaded also ends up in this message.
			if (_configuracaoModel?.ObjPerfilSelecionado?.ObjMatriculaSelecionada == null)
			{
				await _message.Mensagem("Ops, algo está errado", "O perfil atual do app não possui matrícula. Não foi possível realizar a verificação de matrícula para exclusão do perfil selecionado.", "Ok, entendi!");
				return;
			}
			if (perfilDTO.SnSelecionado)
			{
				await _message.Mensagem("Este perfil não pode ser excluído", $"O perfil \"{perfilDTO.DsNome}\" escolhido está atualmente selecionado no app. Escolha outro perfil para apagar.", "Ok, entendi!");
				return;
			}
			if (!await _message.MensagemPerguntaAsync($"Perfil \"{perfilDTO.DsNome}\" selecionado", "Para apagar este perfil, clique em continuar.", "Continuar", "Voltar"))
				return;

			// The profile is deleted first, then the person, each by its own id. Perfis loses the
			// row only after both calls return.
			_perfil.ApagarPorId(perfilDTO.CdPerfil);
			_pessoa.ApagarPorId(perfilDTO.CdPessoa);
			Perfis.Remove(perfilDTO);
		}

		private async Task AdicionaPerfil()
		{
			var parameters = new Dictionary<string, string> { { "LOGADO", "true" } };
			// LOGADO is true here, whereas the logout path in ConfiguracaoViewModel passes false.
			await _navigation.GotoLoginAsync(parameters);
		}
		#endregion
	}
	
}
