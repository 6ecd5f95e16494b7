/*
 * Drives the settings menu. It loads the menu entries and acts on the tapped entry's Tipo: it
 * opens a sub-screen, clears cached images or files, or logs out. Logging out asks for
 * confirmation. For a profile, it first turns off the person's tokens and sends tokens and
 * content-control records to the API, restoring the tokens and stopping if that fails. It then
 * empties the local Realm database, clears the caches and returns to login. Init must run first,
 * because it sets the configuration and the visitor flag that the logout path reads.
 */
using Acr.UserDialogs;
using Core.DTOs;
using Core.DTOs.Api;
using Core.Helpers;
using Core.Interfaces;
using Core.Plugins;
using FFImageLoading;
using FFImageLoading.Cache;
using Realms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using static Xamarin.Essentials.Permissions;
using Xamarin.Forms;

namespace Core.ViewModels
{
	public class ConfiguracaoViewModel : BaseViewModel
	{
		private readonly INavigationRepository _navigation;
		private readonly IMessageRepository _message;
		private readonly IConfiguracaoTipoRepository _configuracaoTipo;
		private readonly IDiretorio _diretorio;
		private readonly IApiService _api;
		private readonly IPessoaTokenRepository _pessoaToken;
		private readonly IConfiguracaoRepository _configuracao;
		private readonly IClienteRepository _cliente;
		private readonly IControleConteudoRepository _controleConteudo;
		private readonly IPessoaRepository _pessoa;
		private readonly IMaterialApoioArquivoRepository _materialApoioArquivo;
		private readonly IRecadoMensagemRepository _recadoMensagem;
		private readonly IPermissao _permissao;
		private Core.Models.ConfiguracaoModel _configuracaoModel;
		/// <summary>
		/// True when the stored configuration has no selected profile. A visitor skips the token
		/// and sync steps on logout.
		/// </summary>
		private bool _snAcessoVisitante;
		/// <summary>
		/// These texts are both the options shown to the user and the values compared against the
		/// answer, so one constant serves both.
		/// </summary>
		private const string OPCAO_APAGAR_CACHE_IMAGENS = "Cache das imagens";
		private const string OPCAO_APAGAR_CACHE_ARQUIVOS = "Cache dos arquivos baixados";
		private const string OPCAO_APAGAR_CACHE_GERAL = "Apagar todo o cache";
		private ObservableCollection<Core.Models.ConfiguracaoTipoModel> _configuracoes;
		public ObservableCollection<Core.Models.ConfiguracaoTipoModel> Configuracoes
		{
			get => _configuracoes;
			private set
			{
				if (Equals(_configuracoes, value))
					return;
				_configuracoes = value;
				OnPropertyChanged(nameof(Configuracoes));
			}
		}
		public Command SelecionaItemCommand => new Command<Core.Models.ConfiguracaoTipoModel>(async configuracaoTipo => await SelecionaItem(configuracaoTipo));

		public ConfiguracaoViewModel(
			INavigationRepository navigation
			, IMessageRepository message
			, IConfiguracaoTipoRepository configuracaoTipo
			, IDiretorio diretorio
			, IApiService api
			, IPessoaTokenRepository pessoaToken
			, IConfiguracaoRepository configuracao
			, IClienteRepository cliente
			, IControleConteudoRepository controleConteudo
			, IPessoaRepository pessoa
			, IMaterialApoioArquivoRepository materialApoioArquivo
			, IRecadoMensagemRepository recadoMensagem
			, IPermissao permissao)
		{
			_navigation = navigation;
			_message = message;
			_configuracaoTipo = configuracaoTipo;
			_api = api;
			_diretorio = diretorio;
			_pessoaToken = pessoaToken;
			_configuracao = configuracao;
			_cliente = cliente;
			_controleConteudo = controleConteudo;
			_pessoa = pessoa;
			_materialApoioArquivo = materialApoioArquivo;
			_recadoMensagem = recadoMensagem;
			_permissao = permissao;
		}

		public override void Init()
		{
			_configuracaoModel = _configuracao.Carregar();

			if (_configuracaoModel == null)
				return;

			if (_configuracaoModel.ObjPerfilSelecionado == null)
				_snAcessoVisitante = true;
			else
				_snAcessoVisitante = false;

			Configuracoes = new ObservableCollection<Core.Models.ConfiguracaoTipoModel>(_configuracaoTipo.CarregaDados());
		}

		private async Task SelecionaItem(Core.Models.ConfiguracaoTipoModel configuracaoTipo)
		{
			// Tipo values 2 to 6 each map to one action, and any other value does nothing. The
			// checks are separate ifs, but a value can match only one of them.
			if (configuracaoTipo.Tipo == 2)
				await _navigation.PushAsync<TimelineConfiguracaoViewModel>(configuracaoTipo.Nome);
			if (configuracaoTipo.Tipo == 3)
				await _navigation.PushAsync<ConfiguracaoNotificacaoViewModel>(configuracaoTipo.Nome);
			if (configuracaoTipo.Tipo == 4)
				await ApagarArquivosAsync();
			if (configuracaoTipo.Tipo == 5)
				await _navigation.PushAsync<ConfiguracaoSobreViewModel>(configuracaoTipo.Nome);
			if (configuracaoTipo.Tipo == 6)
			{
				if (await _message.MensagemPerguntaAsync("Sair do aplicativo", "Clique em continuar para sair do aplicativo. Ao sair, todos as informações contidas no aplicativo serão apagadas.", "Continuar", "Cancelar"))
				{
					// This check comes after the confirmation, so a second tap during a logout
					// still shows the question and then stops here.
					if (IsBusy)
						return;
					IsBusy = true;

					if (!_snAcessoVisitante)
					{
						// Tokens are switched off before syncing and switched back on only if the
						// sync throws. A failed logout therefore leaves the tokens as they were.
						await _pessoaToken.AtivarDesativarTokens(false);
						try
						{
							// Any exception lands in this catch and aborts the logout with a
							// connectivity message. That includes one from a null
							// _configuracaoModel inside SincronizarDados.
							await SincronizarDados();
						}
						catch (Exception ex)
						{
							AnalyticsPlugin.Instance.TrackError(ex);
							await _pessoaToken.AtivarDesativarTokens(true);
							await _message.Mensagem("Ops, algo está errado", "Não foi possível sair do app. Verifique se você tem acesso à internet para realizar a operação", "Ok, entendi");
							IsBusy = false;
							return;
						}
					}

					try
					{
						// Visitors reach this directly, and profiles reach it only after a
						// successful sync. One committed write removes every local record.
						Realm realm = RealmPlugin.Instance.GetRealm();

						using (Transaction tx = realm.BeginWrite())
						{
							realm.RemoveAll();
							tx.Commit();
						}

						await ApagarCacheGeralAsync();

						var parameters = new Dictionary<string, string> { { "LOGADO", "false" } };
						// GerenciarPerfilViewModel uses the same navigation with LOGADO set to
						// true to add a profile.
						await _navigation.GotoLoginAsync(parameters);
					}
					catch (Exception ex)
					{
						// Errors while wiping or navigating are only tracked; IsBusy is still
						// cleared below.
						AnalyticsPlugin.Instance.TrackError(ex);
					}

					IsBusy = false;
				}
			}
		}

		private async Task ApagarArquivosAsync()
		{
			string[] ops = new string[] { OPCAO_APAGAR_CACHE_IMAGENS, OPCAO_APAGAR_CACHE_ARQUIVOS, OPCAO_APAGAR_CACHE_GERAL };
			// Only an answer equal to one of the three options acts. Any other answer falls
			// through every branch.
			string op = await _message.MensagemPerguntaOpcoesAsync("O que você deseja apagar?", "Cancelar", ops);
			if (op.Equals(OPCAO_APAGAR_CACHE_IMAGENS))
			{
				await ApagarCacheImagensAsync();
				await MensagemOperacaoConcluida("Imagens apagadas", "O cache das imagens foram apagados do seu dispositivo.");
			}
			else if (op.Equals(OPCAO_APAGAR_CACHE_ARQUIVOS))
			{
				await ApagarCacheArquivosAsync();
				await MensagemOperacaoConcluida("Arquivos apagados", "O cache dos arquivos foram apagados do seu dispositivo.");
			}
			else if (op.Equals(OPCAO_APAGAR_CACHE_GERAL))
			{
				await ApagarCacheGeralAsync();
				await MensagemOperacaoConcluida("Cache apagado", "O cache do seu dispositivo foi apagado.");
			}
		}

		private async Task ApagarCacheImagensAsync()
		{
			await ImageService.Instance.InvalidateCacheAsync(CacheType.All);
		}

		private async Task ApagarCacheArquivosAsync()
		{
			// The media directory is deleted only when storage permission is granted, but both
			// download flags are reset either way. Records can therefore be marked as not
			// downloaded while their files remain.
			if (await _permissao.Verificar<BasePermission>(PermissaoPlugin.STORAGE))
				_diretorio.Excluir(AppConfig.DiretorioMidia);

			await _materialApoioArquivo.ResetarArquivosBaixados();
			await _recadoMensagem.ResetarArquivosBaixados();
		}

		private async Task ApagarCacheGeralAsync()
		{
			await ApagarCacheImagensAsync();
			// Images are cleared first, then files. An exception in the first step skips the
			// second.
			await ApagarCacheArquivosAsync();
		}

		private async Task MensagemOperacaoConcluida(string titulo, string mensagem) =>
			await _message.Mensagem(titulo, mensagem, "Ok, entendi");

		private async Task SincronizarDados()
		{
			EnviaSincronizacaoDTOApi envioDTO = new EnviaSincronizacaoDTOApi();
			envioDTO.ClienteApp = "Talvaren";
			// The payload carries the person's tokens and the content-control records. The sync
			// filter and the last sync date from the loaded configuration are passed alongside it.
			envioDTO.Tokens.AddRange(await _pessoaToken.CarregarDadosEnvioAsync());
			envioDTO.ControleConteudos.AddRange(_controleConteudo.CarregarDadosEnvio());
			string filtroSincronizacao = _pessoa.CarregarFiltroSincronizacao();

			// The token comes from a shared helper instance, so anything that cancels that
			// helper's token also cancels this sync.
			var token = CancellationTokenSincronizarDadosHelper.Instance.GetToken();
			await _api.Sincronizar(envioDTO, filtroSincronizacao, token, _configuracaoModel.DtUltimaSincronizacao);
		}
	}
}
