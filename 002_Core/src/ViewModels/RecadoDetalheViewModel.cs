/*
 * Runs the detail screen of one message conversation. Init loads the chat, either by chat code or
 * by a robot message code, groups its messages by date into Recados, works out the reply direction
 * and whether this user may reply, marks the messages read and starts a background content-control
 * sync. Enviar saves the typed text locally, posts it to the API, then adds it to the last date
 * group. Each attachment follows a download state: a tap starts, cancels or opens it. Progress and
 * completion come back through static callbacks that find the message by download id in the
 * Recados of the last constructed instance.
 */
using Autofac;
using Core.Constants;
using Core.Delegates;
using Core.DTOs;
using Core.DTOs.Api;
using Core.Enums;
using Core.Exceptions;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Core.ViewModels
{
	public class RecadoDetalheViewModel : BaseViewModel
	{
		/// <summary>
		/// Delegate instances handed to every download BaixarAnexo starts; they wrap the static
		/// callbacks AtualizarProgressoDownload and FinalizarDownloadDelegate.
		/// </summary>
		public AtualizaProgressoDownloadDelegate _atualizaProgressoDownloadDelegate;
		public FinalizaDownloadDelegate _finalizaDownloadDelegate;
		/// <summary>
		/// Assigned in the constructor, so the static download callbacks always act on the most
		/// recently constructed instance's Recados and repositories.
		/// </summary>
		private static RecadoDetalheViewModel _instance;
		/// <summary>
		/// Keys read from the navigation parameters in Init; RecadoViewModel passes
		/// "cd_recado_chat".
		/// </summary>
		public const string CD_RECADO_CHAT = "cd_recado_chat";
		public const string CD_RECADO = "cd_recado";
		private RecadoChatModel _recadoChatModel;
		/// <summary>
		/// Group codes sent with a reply; they start as the chat's origin and destination and are
		/// swapped in Init when the last message is of type Visualizacao.
		/// </summary>
		private int _cdGrupoOrigemResposta;
		private int _cdGrupoDestinoResposta;
		private ConfiguracaoModel _configuracaoModel;
		/// <summary>
		/// Set only when Init receives CD_RECADO, otherwise stays null; GetCdRecadoRobo exposes it.
		/// </summary>
		private int? _cdRecadoRobo;
		/// <summary>
		/// Keeps the task started when the requested message is absent, so the delayed dialog and
		/// back navigation still run.
		/// </summary>
		private Task _taskMensagemNaoEncontrada;
		/// <summary>
		/// Passed to both Baixar and Cancelar, so a download is started and cancelled with the same
		/// type.
		/// </summary>
		private TipoDownloadEnum _tipoDownloadEnum;
		/// <summary>
		/// Resolved once in the constructor from the relative directory; VerificarSeAnexoExiste and
		/// AbrirAnexo both use it.
		/// </summary>
		private string _diretorioAbsolutoDownload;
		private string _diretorioRelativoDownload = AppConfig.DiretorioMidiaRecado;

		private readonly IMessageRepository _message;
		private readonly INavigationRepository _navigation;
		private readonly IRecadoChatRepository _recadoChat;
		private readonly IRecadoMensagemRepository _recadoMensagem;
		private readonly IRecadoOrigemDestinoRepository _recadoOrigemDestino;
		private readonly IConfiguracaoRepository _configuracao;
		private readonly IControleConteudoRepository _controleConteudo;
		private readonly IPessoaRepository _pessoa;
		private readonly IArquivo _arquivo;
		private readonly IDiretorio _diretorio;
		private readonly IApiService _api;
		private readonly IPermissao _permissao;
		private readonly IGerenciadorDownload _gerenciadorDownload;

		private ObservableCollection<GrupoRecadoModel> _Recados;
		/// <summary>
		/// Date groups of messages; EncontrarRecadoPorIdDownload flattens them to search every
		/// message.
		/// </summary>
		public ObservableCollection<GrupoRecadoModel> Recados
		{
			get => _Recados;
			set
			{
				if (Equals(Recados, value)) { return; }
				_Recados = value;
				OnPropertyChanged(nameof(Recados));
			}
		}

		private string _MeMensagem;
		public string MeMensagem
		{
			get => _MeMensagem;
			set
			{
				if (string.Equals(_MeMensagem, value, StringComparison.Ordinal)) { return; }
				_MeMensagem = value;
				OnPropertyChanged(nameof(MeMensagem));
			}
		}

		private bool _SnResponderMensagem;
		/// <summary>
		/// Set only by VerificarPermissaoResponder; it keeps its default false when Init returns
		/// before that call.
		/// </summary>
		public bool SnResponderMensagem
		{
			get => _SnResponderMensagem;
			set
			{
				if (_SnResponderMensagem == value) { return; }
				_SnResponderMensagem = value;
				OnPropertyChanged(nameof(SnResponderMensagem));
			}
		}

		private bool _SnEnviandoMensagem;
		/// <summary>
		/// Guards Enviar against a second send while one is in progress.
		/// </summary>
		public bool SnEnviandoMensagem
		{
			get => _SnEnviandoMensagem;
			set
			{
				if (_SnEnviandoMensagem == value) { return; }
				_SnEnviandoMensagem = value;
				OnPropertyChanged(nameof(SnEnviandoMensagem));
			}
		}

		private string _DsMensagemBloqueioResposta;
		public string DsMensagemBloqueioResposta
		{
			get => _DsMensagemBloqueioResposta;
			set
			{
				if (string.Equals(_DsMensagemBloqueioResposta, value, StringComparison.Ordinal)) { return; }
				_DsMensagemBloqueioResposta = value;
				OnPropertyChanged(nameof(DsMensagemBloqueioResposta));
			}
		}

		private Command _SelecionaItemCommand;
		public Command SelecionaItemCommand
		{
			get => _SelecionaItemCommand;
			private set
			{
				if (Equals(_SelecionaItemCommand, value)) { return; }
				_SelecionaItemCommand = value;
				OnPropertyChanged(nameof(SelecionaItemCommand));
			}
		}

		private Command _EnviarCommand;
		public Command EnviarCommand
		{
			get => _EnviarCommand;
			private set
			{
				if (Equals(_EnviarCommand, value)) { return; }
				_EnviarCommand = value;
				OnPropertyChanged(nameof(EnviarCommand));
			}
		}

		private Command _SelecionarAnexoCommand;
		public Command SelecionarAnexoCommand
		{
			get => _SelecionarAnexoCommand;
			private set
			{
				if (Equals(_SelecionarAnexoCommand, value)) { return; }
				_SelecionarAnexoCommand = value;
				OnPropertyChanged(nameof(SelecionarAnexoCommand));
			}
		}

		public RecadoDetalheViewModel(IMessageRepository message,
									  INavigationRepository navigation,
									  IRecadoChatRepository recadoChat,
									  IRecadoMensagemRepository recadoMensagem,
									  IRecadoOrigemDestinoRepository recadoOrigemDestino,
									  IConfiguracaoRepository configuracao,
									  IControleConteudoRepository controleConteudo,
									  IPessoaRepository pessoa,
									  IArquivo arquivo,
									  IDiretorio diretorio,
									  IApiService api,
									  IPermissao permissao,
									  IGerenciadorDownload gerenciadorDownload)
		{
			_instance = this;
			_message = message;
			_navigation = navigation;
			_recadoChat = recadoChat;
			_recadoMensagem = recadoMensagem;
			_recadoOrigemDestino = recadoOrigemDestino;
			_configuracao = configuracao;
			_controleConteudo = controleConteudo;
			_pessoa = pessoa;
			_arquivo = arquivo;
			_diretorio = diretorio;
			_api = api;
			_permissao = permissao;
			_gerenciadorDownload = gerenciadorDownload;

			// Each command wraps an async method; errors inside SelecionarAnexo and Enviar are
			// caught there, not by the command.
			SelecionaItemCommand = new Command<RecadoMensagemModel>(async (recado) => await SelecionaItem(recado));
			EnviarCommand = new Command(async () => await Enviar());
			SelecionarAnexoCommand = new Command<RecadoMensagemModel>(async (recado) => await SelecionarAnexo(recado));

			_atualizaProgressoDownloadDelegate = new AtualizaProgressoDownloadDelegate(AtualizarProgressoDownload);
			_finalizaDownloadDelegate = new FinalizaDownloadDelegate(FinalizarDownloadDelegate);
			// Relies on _diretorioRelativoDownload, whose field initializer runs before this
			// constructor body.
			_diretorioAbsolutoDownload = _diretorio.CarregarDiretorioDownload(_diretorioRelativoDownload);
		}

		/// <summary>
		/// Called by the download manager. If no message in Recados holds the id, the lookup throws
		/// and the error is only tracked, so that progress update is dropped.
		/// </summary>
		public static void AtualizarProgressoDownload(
			string idDownload,
			long totalBytesRecebidos,
			long totalBytesGeral,
			double percentualDownload)
		{
			try
			{
				var recadoMensagem = _instance.EncontrarRecadoPorIdDownload(idDownload);
				recadoMensagem.DownloadAnexo.AtualizarProgressoDownload(percentualDownload);
			}
			catch (Exception e)
			{
				AnalyticsPlugin.Instance.TrackError(e);
			}
		}

		/// <summary>
		/// Marks the in-memory attachment finished first, then persists completion on the main
		/// thread by the message code.
		/// </summary>
		public static void FinalizarDownloadDelegate(string idDownload)
		{
			try
			{
				var recadoMensagem = _instance.EncontrarRecadoPorIdDownload(idDownload);
				recadoMensagem.DownloadAnexo.FinalizarDownload();
				Device.BeginInvokeOnMainThread(() => _instance._recadoMensagem.FinalizarDownload(recadoMensagem.CdRecado));
			}
			catch (Exception e)
			{
				AnalyticsPlugin.Instance.TrackError(e);
			}
		}

		/// <summary>
		/// Searches all groups and returns the first message whose DownloadAnexo has this id;
		/// throws MobileException when none matches.
		/// </summary>
		private RecadoMensagemModel EncontrarRecadoPorIdDownload(string idDownload)
		{
			var recadoMensagem = _instance.Recados
				.SelectMany(grupo => grupo)
				.Where(mensagem => mensagem.DownloadAnexo.IdDownload == idDownload)
				.FirstOrDefault();

			if (recadoMensagem == null) { throw new MobileException(string.Format(ExceptionConstant.RecadoAnexoDownloadIdNaoEncontrado, idDownload)); }

			return recadoMensagem;
		}

		/// <summary>
		/// Acts on the attachment state: NaoPermiteBaixarDispositivo does nothing, NaoBaixado
		/// checks storage permission and starts a download, Baixando cancels, and Baixado confirms
		/// the file exists before opening it. A missing permission opens the storage request
		/// screen, MobileException shows its message, and any other error is only tracked.
		/// </summary>
		private async Task SelecionarAnexo(RecadoMensagemModel recadoMensagemModel)
		{
			try
			{
				var downloadAnexo = recadoMensagemModel.DownloadAnexo;

				if (downloadAnexo.SituacaoDownload == SituacaoDownloadEnum.NaoPermiteBaixarDispositivo)
				{
					return;
				}
				if (downloadAnexo.SituacaoDownload == SituacaoDownloadEnum.NaoBaixado)
				{
					await VerificarPermissaoParaBaixar();
					BaixarAnexo(recadoMensagemModel);
				}
				else if (downloadAnexo.SituacaoDownload == SituacaoDownloadEnum.Baixando)
				{
					CancelarAnexo(recadoMensagemModel);
				}
				else if (downloadAnexo.SituacaoDownload == SituacaoDownloadEnum.Baixado)
				{
					VerificarSeAnexoExiste(recadoMensagemModel);
					await AbrirAnexo(recadoMensagemModel);
				}
			}
			catch (Exception e)
			{
				AnalyticsPlugin.Instance.TrackError(e);

				if (e is PermissaoStorageException)
				{
					await _navigation.PushModalAsync<SolicitarStorageViewModel>(string.Empty);
				}
				else if (e is MobileException)
				{
					await _message.Mensagem("Ops, algo está errado", e.Message, "Ok, entendi");
				}
			}
		}

		private async Task VerificarPermissaoParaBaixar()
		{
			// Throws PermissaoStorageException so SelecionarAnexo can route the user to the
			// permission screen.
			bool permite = await _permissao.Verificar<Permissions.BasePermission>(PermissaoPlugin.STORAGE);
			if (!permite)
			{
				throw new PermissaoStorageException();
			}
		}

		/// <summary>
		/// Requires a connection. The URL ends with the message's CdRecadoRobo, and the returned id
		/// is stored both on the DTO and in the repository so the callbacks can find the message
		/// later.
		/// </summary>
		private void BaixarAnexo(RecadoMensagemModel recadoMensagemModel)
		{
			if (!ConnectivityPlugin.Instance.VerificarConexao())
			{
				throw new MobileException(ExceptionConstant.SemConexaoComInternet);
			}

			var idDownload = _gerenciadorDownload.Baixar(
				_tipoDownloadEnum,
				$"{AppConfig.ApiRoboAnexoRecadoUrl}/{recadoMensagemModel.CdRecadoRobo}",
				_diretorioRelativoDownload,
				recadoMensagemModel.NmArquivoAnexo,
				_atualizaProgressoDownloadDelegate,
				_finalizaDownloadDelegate);

			recadoMensagemModel.DownloadAnexo.IniciarDownload(idDownload);
			_recadoMensagem.SalvarIdDownload(recadoMensagemModel.CdRecado, idDownload);
		}

		private void CancelarAnexo(RecadoMensagemModel recadoMensagemModel)
		{
			_gerenciadorDownload.Cancelar(_tipoDownloadEnum, recadoMensagemModel.DownloadAnexo.IdDownload);
			recadoMensagemModel.DownloadAnexo.CancelarDownload();
		}

		/// <summary>
		/// When the file is gone, resets the persisted and in-memory download state so the next tap
		/// downloads again, then throws so AbrirAnexo is skipped and the message is shown.
		/// </summary>
		private void VerificarSeAnexoExiste(RecadoMensagemModel recadoMensagemModel)
		{
			string pathFile = System.IO.Path.Combine(_diretorioAbsolutoDownload, recadoMensagemModel.NmArquivoAnexo);

			if (_arquivo.Verificar(pathFile))
			{
				return;
			}
			
			_recadoMensagem.ResetarArquivoBaixado(recadoMensagemModel.CdRecado);
			recadoMensagemModel.DownloadAnexo.ResetarDownload();

			throw new MobileException(ExceptionConstant.ArquivoNaoEncontradoBaixarNovamente);
		}

		private async Task AbrirAnexo(RecadoMensagemModel recadoMensagemModel)
		{
			await _arquivo.Abrir(_diretorioAbsolutoDownload, recadoMensagemModel.NmArquivoAnexo);
		}

		/// <summary>
		/// When both keys are present, CD_RECADO is read second and overwrites the chat loaded by
		/// CD_RECADO_CHAT. Convert.ToInt32 throws on a non-numeric code.
		/// </summary>
		public override void Init(Dictionary<string, string> parametros)
		{
			if (parametros.ContainsKey(CD_RECADO_CHAT))
			{
				_recadoChatModel = _recadoChat.CarregarPorId(parametros[CD_RECADO_CHAT]);
			}
			if (parametros.ContainsKey(CD_RECADO))
			{
				_cdRecadoRobo = Convert.ToInt32(parametros[CD_RECADO]);
				_recadoChatModel = _recadoMensagem.CarregarPorCdRecadoRobo(_cdRecadoRobo.Value)?.ObjRecadoChat;
			}

			if (_recadoChatModel == null)
			{
				return;
			}

			var mensagensRecado = _recadoMensagem.CarregarMensagens(_recadoChatModel);
			// A robot code that matches no loaded message schedules the not-found dialog and
			// leaves Recados unset.
			if (_cdRecadoRobo != null && !mensagensRecado.Any(rc => rc.CdRecadoRobo != null && rc.CdRecadoRobo.Value == _cdRecadoRobo.Value))
			{
				_taskMensagemNaoEncontrada = TaskMensagemNaoEncontrada();
				return;
			}

			mensagensRecado = VerificarAnexoRecados(mensagensRecado);
			Recados = new ObservableCollection<GrupoRecadoModel>(mensagensRecado.AgruparPorData());

			// Replies default to the chat's origin→destination groups; a Visualizacao last message
			// reverses them.
			_cdGrupoOrigemResposta = _recadoChatModel.ObjRecadoOrigemDestino.CdGrupoOrigem;
			_cdGrupoDestinoResposta = _recadoChatModel.ObjRecadoOrigemDestino.CdGrupoDestino;

			var ultimaMensagem = Recados.LastOrDefault()?.LastOrDefault();
			if (ultimaMensagem == null)
			{
				return;
			}

			if (ultimaMensagem != null && ultimaMensagem.NrTipo == (int)RecadoEnum.Tipo.Visualizacao)
			{
				_cdGrupoOrigemResposta = _recadoChatModel.ObjRecadoOrigemDestino.CdGrupoDestino;
				_cdGrupoDestinoResposta = _recadoChatModel.ObjRecadoOrigemDestino.CdGrupoOrigem;
			}

			_configuracaoModel = _configuracao.Carregar();
			if (_configuracaoModel == null)
			{
				return;
			}

			int? cdResponsavel = _configuracaoModel.ObjPerfilSelecionado?.ObjPessoa?.CdResponsavel;
			int? cdPessoa = _configuracaoModel.ObjPerfilSelecionado?.ObjPessoa?.CdPessoa;

			// For any destination role other than Aluno, the responsible's code is used as the
			// person code, so both MarcarLido arguments are CdResponsavel.
			if (_recadoChatModel.DsPapelDestino != RecadoPapelConstant.Aluno) { cdPessoa = cdResponsavel; }

			// Returning here skips the reply check, read marking and sync, leaving
			// SnResponderMensagem false.
			if (cdResponsavel == null || cdPessoa == null)
			{
				return;
			}

			VerificarPermissaoResponder(cdResponsavel.Value);
			_recadoMensagem.MarcarLido(_recadoChatModel, cdResponsavel.Value, cdPessoa.Value);
			_recadoChat.MarcarLido(_recadoChatModel.CdRecadoChat);
			SincronizarControleConteudo();
		}

		/// <summary>
		/// Gives every message a DownloadAnexo, since the attachment commands and the id lookup
		/// read it without a null check.
		/// </summary>
		private IList<RecadoMensagemModel> VerificarAnexoRecados(IList<RecadoMensagemModel> mensagens)
		{
			foreach (var mensagem in mensagens)
			{
				if (mensagem.DownloadAnexo == null)
				{
					mensagem.DownloadAnexo = new DownloadAnexoRecadoDTO(mensagem);
				}
			}
			return mensagens;
		}

		/// <summary>
		/// Fire-and-forget on the thread pool: returns when offline or when nothing is pending, and
		/// errors are only tracked.
		/// </summary>
		private void SincronizarControleConteudo()
		{
			Task.Run(async () =>
			{
				try
				{
					if (!ConnectivityPlugin.Instance.VerificarConexao()) { return; }

					var controles = _controleConteudo.CarregarDadosEnvio();
					if (controles.Count == 0) { return; }

					var objEnvio = new EnviaSincronizacaoDTOApi() { ClienteApp = "Talvaren" };
					objEnvio.ControleConteudos.AddRange(controles);

					var filtro = _pessoa.CarregarFiltroSincronizacao();
					await _api.SincronizarControleConteudo(objEnvio, filtro);
				}
				catch (Exception e)
				{
					AnalyticsPlugin.Instance.TrackError(e);
				}
			});
		}

		/// <summary>
		/// Only the person stored as the chat's CdPessoaOrigemResposta may reply; for them, the
		/// group rules in the origin/destination repository decide.
		/// </summary>
		private void VerificarPermissaoResponder(int cdResponsavel)
		{
			if (_recadoChatModel.CdPessoaOrigemResposta != cdResponsavel)
			{
				SnResponderMensagem = false;
				DsMensagemBloqueioResposta = "Somente o destinatário pode responder esta mensagem.";
				return;
			}

			SnResponderMensagem = _recadoOrigemDestino.VerificarOrigemDestino(_cdGrupoOrigemResposta, _cdGrupoDestinoResposta, _recadoChatModel.ObjRecadoOrigemDestino.ObjRecadoCategoria, _recadoChatModel.ObjRecadoOrigemDestino.ObjCliente);
			if (!SnResponderMensagem)
			{
				DsMensagemBloqueioResposta = "Você não tem permissão para responder esta mensagem.";
			}
		}

		/// <summary>
		/// Opens the info page for one message, passing its code under "CODIGO_RECADO".
		/// </summary>
		private async Task SelecionaItem(RecadoMensagemModel recadoModel)
		{
			var parametros = new Dictionary<string, string>();
			parametros.Add("CODIGO_RECADO", recadoModel.CdRecado);
			await _navigation.PushAsync<RecadoDetalheInfoViewModel>("Informações da mensagem", parametros);
		}

		/// <summary>
		/// An empty or whitespace message returns inside the try, so finally still clears
		/// SnEnviandoMensagem. On failure the text stays in MeMensagem for a retry.
		/// </summary>
		private async Task Enviar()
		{
			if (SnEnviandoMensagem)
			{
				return;
			}

			try
			{
				SnEnviandoMensagem = true;

				if (string.IsNullOrWhiteSpace(MeMensagem))
				{
					return;
				}

				var recadoMensagemModel = _recadoMensagem.Salvar(MeMensagem, _recadoChatModel.CdRecadoChat);
				// DsTitulo takes the first 50 characters plus ".." for longer text; a 60-character
				// message gives a 52-character title. DtRecado is formatted with the invariant
				// culture so the format does not depend on device locale.
				var objRecado = new EnviaRecadoDTOApi
				{
					CdCliente = _recadoChatModel.ObjRecadoOrigemDestino.ObjCliente.CdCliente,
					CdRecadoOrigem = recadoMensagemModel.CdRecado,
					CdRecadoPaiOrigem = null,
					CdCategoriaOrigem = _recadoChatModel.ObjRecadoOrigemDestino.ObjRecadoCategoria.CdCategoriaOrigem,
					CdGrupoOrigem = _cdGrupoOrigemResposta,
					CdGrupoDestino = _cdGrupoDestinoResposta,
					CdPessoa = recadoMensagemModel.CdPessoaOrigem,
					DtRecado = recadoMensagemModel.DtRecado.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture),
					DsTitulo = recadoMensagemModel.MeRecado.Length > 50 ? recadoMensagemModel.MeRecado.Substring(0, 50) + ".." : recadoMensagemModel.MeRecado,
					MeRecado = recadoMensagemModel.MeRecado,
					SnSolicitaConfirmacao = false,
					DtPrazoAutorizacao = null,
					SnMobile = recadoMensagemModel.SnMobile
				};
				objRecado.Pessoas.Add(new PessoaRecado
				{
					CdPessoa = recadoMensagemModel.CdPessoaDestino,
					SnLido = false,
					DtLido = null,
					SnRecebido = false,
					DtRecebido = null,
					SnConfirmado = false,
					DtAprovado = null
				});
				
				// A false result becomes an exception so the catch shows the retry dialog and
				// skips the local updates below.
				if (!await _api.EnviarRecado(objRecado))
				{
					throw new Exception();
				}
				
				MeMensagem = string.Empty;
				_recadoChat.Atualizar(recadoMensagemModel.DtRecado, recadoMensagemModel.MeRecado, _recadoChatModel.CdRecadoChat);
				_recadoMensagem.SalvarStatus(recadoMensagemModel.CdRecado, 2);
				
				// With no date group for the sent message's day yet, a new group is added for it.
				var ultimoGrupoMensagem = Recados.LastOrDefault();
				if (ultimoGrupoMensagem == null || ultimoGrupoMensagem.Titulo != recadoMensagemModel.GetNomeCurto())
				{
					Recados.Add(new GrupoRecadoModel(recadoMensagemModel.GetNomeCurto(), new[] { recadoMensagemModel }));
					return;
				}
				
				ultimoGrupoMensagem.Add(recadoMensagemModel);
			}
			catch (Exception e)
			{
				AnalyticsPlugin.Instance.TrackError(e);
				await _message.Mensagem("Ops, algo está errado", "Não foi possível enviar o recado. Aguarde alguns instantes e tente novamente.", "Ok, entendi");
			}
			finally
			{
				SnEnviandoMensagem = false;
			}
		}

		/// <summary>
		/// Returns the robot message code received in Init, or null if the screen was opened by
		/// chat code.
		/// </summary>
		public int? GetCdRecadoRobo()
		{
			return _cdRecadoRobo;
		}

		/// <summary>
		/// Waits one second before the dialog, then pops this page.
		/// </summary>
		private async Task TaskMensagemNaoEncontrada()
		{
			await Task.Delay(1000);
			await _message.Mensagem("Ops, algo está errado", "Não encontramos o recado selecionado. Talvez ele tenha sido removido e não é mais possível visualizá-lo.", "Ok, entendi");
			await _navigation.PopAsync();
		}
	}
}
