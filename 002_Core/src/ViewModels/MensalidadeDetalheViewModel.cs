/*
 * Shows one mensalidade and handles its actions. It can copy the digits of the barcode line, fetch
 * that line and the instructions from the API, open the Pix link, and download or open the boleto
 * PDF. Init must run first: it sets _cdMensalidade and _nomeArquivo, builds Mensalidade, marks the
 * record as read and checks whether the PDF is already on disk. Each network action has its own Sn
 * flag, which is set after the connectivity check and reset in finally. _existeArquivoBoleto and
 * DsTextoBotaoBaixarVisualizar decide whether the shared button downloads the file or just opens
 * it.
 */
using Core.Constants;
using Core.DTOs;
using Core.DTOs.Api;
using Core.Exceptions;
using Core.Extensions;
using Core.Interfaces;
using Core.Plugins;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace Core.ViewModels
{
    public class MensalidadeDetalheViewModel : BaseViewModel
    {
        /// <summary>
        /// The parameter key that Init reads; callers must pass the id under this exact string. The
        /// Pix error report reuses it as a tag name.
        /// </summary>
        public const string CD_MENSALIDADE = "cd_mensalidade";
        /// <summary>
        /// Set only by Init and used as the id for every later API and repository call; it stays 0
        /// when Init returns early.
        /// </summary>
        private int _cdMensalidade;
        /// <summary>
        /// True once the PDF is known to exist, either found by Init or saved by BaixarBoleto;
        /// nothing in this class sets it back to false.
        /// </summary>
        private bool _existeArquivoBoleto;
        /// <summary>
        /// File name built from the record id, so id 42 gives "42.pdf". BaixarBoleto and
        /// AbrirArquivo both rely on Init having set it.
        /// </summary>
        private string _nomeArquivo;
        private readonly INavigationRepository _navigation;
        private readonly IMessageRepository _message;
        private readonly IMensalidadeRepository _mensalidade;
        private readonly IConfiguracaoRepository _configuracao;
        private readonly IApiService _api;
        private readonly IClipboard _clipboard;
        private readonly IDownloadManager _downloadManager;
        private readonly IArquivo _arquivo;
        private readonly IDiretorio _diretorio;
        private readonly IPermissao _permissao;

        private MensalidadeDTO mensalidade;
        public MensalidadeDTO Mensalidade
        {
            get => mensalidade;
            set
            {
                if (Equals(Mensalidade, value))
                    return;

                mensalidade = value;
                OnPropertyChanged(() => Mensalidade);
            }
        }

        /// <summary>
        /// True while a LinhaDigitavel request is running; Copiar and CarregarLinhaDigitavel both
        /// return early while it is set.
        /// </summary>
        private bool snCarregandoLinhaDigitavel = false;
        public bool SnCarregandoLinhaDigitavel
        {
            get => snCarregandoLinhaDigitavel;
            set
            {
                if (snCarregandoLinhaDigitavel == value)
                    return;

                snCarregandoLinhaDigitavel = value;
                OnPropertyChanged(() => SnCarregandoLinhaDigitavel);
            }
        }

        /// <summary>
        /// Re-entry guard for CarregarInstrucoes, cleared in its finally block.
        /// </summary>
        private bool snCarregandoInstrucoes = false;
        public bool SnCarregandoInstrucoes
        {
            get => snCarregandoInstrucoes;
            set
            {
                if (snCarregandoInstrucoes == value)
                    return;

                snCarregandoInstrucoes = value;
                OnPropertyChanged(() => SnCarregandoInstrucoes);
            }
        }

        /// <summary>
        /// Re-entry guard for BaixarBoleto, so a second tap during a download is ignored.
        /// </summary>
        private bool snBaixandoBoleto = false;
        public bool SnBaixandoBoleto
        {
            get => snBaixandoBoleto;
            set
            {
                if (snBaixandoBoleto == value)
                    return;

                snBaixandoBoleto = value;
                OnPropertyChanged(() => SnBaixandoBoleto);
            }
        }

        /// <summary>
        /// Button caption chosen by Init and switched after a successful download. The ordinal
        /// comparison skips the notification when the caption is unchanged.
        /// </summary>
        private string dsTextoBotaoBaixarVisualizar;
        public string DsTextoBotaoBaixarVisualizar
        {
            get => dsTextoBotaoBaixarVisualizar;
            set
            {
                if (string.Equals(dsTextoBotaoBaixarVisualizar, value, StringComparison.Ordinal))
                    return;

                dsTextoBotaoBaixarVisualizar = value;
                OnPropertyChanged(() => DsTextoBotaoBaixarVisualizar);
            }
        }

        private Command copiarCommand;
        public Command CopiarCommand
        {
            get => copiarCommand;
            private set
            {
                if (Equals(copiarCommand, value))
                    return;

                copiarCommand = value;
                OnPropertyChanged(() => CopiarCommand);
            }
        }

        private Command baixarVisualizarCommand;
        public Command BaixarVisualizarCommand
        {
            get => baixarVisualizarCommand;
            private set
            {
                if (Equals(baixarVisualizarCommand, value))
                    return;

                baixarVisualizarCommand = value;
                OnPropertyChanged(() => BaixarVisualizarCommand);
            }
        }

        private Command carregarLinhaDigitavelCommand;
        public Command CarregarLinhaDigitavelCommand
        {
            get => carregarLinhaDigitavelCommand;
            private set
            {
                if (Equals(carregarLinhaDigitavelCommand, value))
                    return;

                carregarLinhaDigitavelCommand = value;
                OnPropertyChanged(() => CarregarLinhaDigitavelCommand);
            }
        }

        private Command carregarInstrucoesCommand;
        public Command CarregarInstrucoesCommand
        {
            get => carregarInstrucoesCommand;
            private set
            {
                if (Equals(carregarInstrucoesCommand, value))
                    return;

                carregarInstrucoesCommand = value;
                OnPropertyChanged(() => CarregarInstrucoesCommand);
            }
        }

        private Command abrirLinkPixComamnd;
        public Command AbrirLinkPixComamnd
        {
            get => abrirLinkPixComamnd;
            private set
            {
                if (Equals(abrirLinkPixComamnd, value))
                    return;

                abrirLinkPixComamnd = value;
                OnPropertyChanged(() => AbrirLinkPixComamnd);
            }
        }

        public MensalidadeDetalheViewModel(INavigationRepository navigation, IMessageRepository message, IMensalidadeRepository mensalidade, IConfiguracaoRepository configuracao,
            IApiService api, IClipboard clipboard, IDownloadManager downloadManager, IArquivo arquivo, IDiretorio diretorio, IPermissao permissao)
        {
            _navigation = navigation;
            _message = message;
            _mensalidade = mensalidade;
            _configuracao = configuracao;
            _api = api;
            _clipboard = clipboard;
            _downloadManager = downloadManager;
            _arquivo = arquivo;
            _diretorio = diretorio;
            _permissao = permissao;

            // Each command is created once so bindings keep the same instance. Each one runs its
            // async method from a plain Action, so the call is not awaited by the command.
            CopiarCommand = new Command(async () => await Copiar());
            BaixarVisualizarCommand = new Command(async () => await BaixarVisualizar());
            CarregarLinhaDigitavelCommand = new Command(async () => await CarregarLinhaDigitavel());
            CarregarInstrucoesCommand = new Command(async () => await CarregarInstrucoes());
            AbrirLinkPixComamnd = new Command(async () => await AbrirLinkPixAsync());
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            // Without the key, the method returns before anything is set, which leaves Mensalidade
            // null and _nomeArquivo unset.
            if (!parametros.ContainsKey(CD_MENSALIDADE))
                return;

            // Convert.ToInt32 throws on a non-numeric value, so the parameter must be an integer
            // string such as "42".
            _cdMensalidade = Convert.ToInt32(parametros[CD_MENSALIDADE]);

            var mensalidadeModel = _mensalidade.CarregaPorId(_cdMensalidade);
            if (mensalidadeModel is null)
                return;

            var configuracao = _configuracao.Carregar();
            if (configuracao is null)
                return;

            // The DTO is built from the model and the last sync time; when no sync time is stored,
            // the current UTC time is used.
            Mensalidade = new MensalidadeDTO(mensalidadeModel, configuracao.DtUltimaSincronizacao ?? DateTimeOffset.UtcNow);
            // The repository write happens only when the record is still unread, so later visits
            // skip it.
            if (!mensalidadeModel.SnLido)
                _mensalidade.MarcarLido(mensalidadeModel.CdMensalidade);

            _nomeArquivo = $"{ mensalidadeModel.CdMensalidade }.pdf";
            // The check uses the same directory and name that BaixarBoleto writes and AbrirArquivo
            // opens, so a PDF downloaded on an earlier visit is reused.
            var fileName = Path.Combine(_diretorio.CarregarDiretorioDownload(AppConfig.DiretorioMidiaMensalidade), _nomeArquivo);
            if (_arquivo.Verificar(fileName))
            {
                _existeArquivoBoleto = true;
                DsTextoBotaoBaixarVisualizar = "Visualizar boleto";
            }
            else
            {
                DsTextoBotaoBaixarVisualizar = "Baixar boleto";
            }
        }

        private async Task Copiar()
        {
            // Ignored while a LinhaDigitavel request is running.
            if (SnCarregandoLinhaDigitavel)
                return;

            // Nothing is copied until DsCodigoBarra holds a value, either loaded earlier or
            // fetched by CarregarLinhaDigitavel.
            if (string.IsNullOrEmpty(Mensalidade.DsCodigoBarra))
                return;

            // Keeps only the digits, so "12345.67890 1" becomes "12345678901". The result goes on
            // the clipboard, and a confirmation message follows.
            _clipboard.Copiar(Regex.Replace(Mensalidade.DsCodigoBarra, "[^0-9]", ""));
            await _message.Mensagem("Linha digitável copiada", "A linha digitável foi copiada e você já pode utilizá-la.", "Ok, entendi");
        }

        private async Task BaixarVisualizar()
        {
            // One button serves both roles: an existing file is opened directly; otherwise it is
            // downloaded first.
            if (_existeArquivoBoleto)
            {
                await AbrirArquivo();
            }
            else
            {
                await BaixarBoleto();
                // Opens only when the download saved the file.
                if (_existeArquivoBoleto)
                    await AbrirArquivo();
            }
        }

        private async Task CarregarLinhaDigitavel()
        {
            if (SnCarregandoLinhaDigitavel)
                return;

            try
            {
                // The connection is checked before the flag is set, so an offline tap shows the
                // connection message without turning on the loading state.
                if (!ConnectivityPlugin.Instance.VerificarConexao())
                    throw new MobileException(ExceptionConstant.SemConexaoComInternet);

                SnCarregandoLinhaDigitavel = true;

                var linhaDigitavel = await _api.CarregarLinhaDigitavel(_cdMensalidade);
                // An unsuccessful response becomes a plain Exception, so it falls through to the
                // generic message branch below.
                if (!linhaDigitavel.Sucesso)
                    throw new Exception();

                // The value is shown through the DTO and also handed to the repository under the
                // record id.
                Mensalidade.DsCodigoBarra = linhaDigitavel.LinhaDigitavel;
                _mensalidade.SalvarLinhaDigitavel(_cdMensalidade, linhaDigitavel.LinhaDigitavel);
            }
            catch (Exception ex)
            {
                // Every failure is reported to analytics before the user message is chosen by
                // exception type.
                AnalyticsPlugin.Instance.TrackError(ex);

                if (ex is MobileException)
                    await _message.Mensagem("Ops, algo está errado", ex.Message, "Ok, entendi");
                else if (ex is Refit.ApiException)
                {
                    // Refit errors carry the API's error body; its Mensagem is shown to the user.
                    // An empty or non-JSON body gives the generic message.
                    var mensagemErroApi = await ((Refit.ApiException)ex).CarregarErroAsync();
                    await _message.Mensagem("Ops, algo está errado", mensagemErroApi?.Mensagem ?? "Não foi possível carregar a linha digitável", "Ok, entendi");
                }
                else if (ex is WebException)
                    await _message.Mensagem("Ops, algo está errado", "Sua conexão falhou. Aguarde alguns instantes e tente novamente.", "Ok, entendi");
                else
                    await _message.Mensagem("Ops, algo está errado", "Não foi possível carregar a linha digitável", "Ok, entendi");
            }
            finally
            {
                // Runs on success and on failure, so the guard is cleared after an error too.
                SnCarregandoLinhaDigitavel = false;
            }
        }

        private async Task CarregarInstrucoes()
        {
            if (SnCarregandoInstrucoes)
                return;

            try
            {
                if (!ConnectivityPlugin.Instance.VerificarConexao())
                    throw new MobileException(ExceptionConstant.SemConexaoComInternet);

                // Set only after the connectivity check; the finally block clears it whichever way
                // the try exits.
                SnCarregandoInstrucoes = true;

                var httpResponse = await _api.CarregarInstrucaoMensalidade(_cdMensalidade);
                // The body is read as text before parsing so that it can go into the error when
                // parsing yields null or Sucesso is false.
                var content = await httpResponse.Content.ReadAsStringAsync();

                var instrucaoMensalidade = JsonConvert.DeserializeObject<RecebeInstrucaoMensalidadeDTOApi>(content);

                // The thrown message carries the HTTP status and the raw body for analytics, while
                // the user sees the generic instructions message from the last branch.
                if (instrucaoMensalidade is null || instrucaoMensalidade?.Sucesso == false)
                    throw new Exception($"Status: \"{httpResponse?.StatusCode}\" - Mensagem: \"{content}\"");

                Mensalidade.DsInstrucao = instrucaoMensalidade.DsInstrucao;
                _mensalidade.SalvarInstrucao(_cdMensalidade, instrucaoMensalidade.DsInstrucao);
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);

                if (ex is MobileException)
                    await _message.Mensagem("Ops, algo está errado", ex.Message, "Ok, entendi");
                else if (ex is Refit.ApiException)
                {
                    // Uses Refit's GetContentAsAsync to parse the error body as
                    // RecebeRespostaErroDTOApi and shows its Mensagem.
                    var mensagemErroApi = await ((Refit.ApiException)ex).GetContentAsAsync<RecebeRespostaErroDTOApi>();
                    await _message.Mensagem("Ops, algo está errado", mensagemErroApi.Mensagem, "Ok, entendi");
                }
                else if (ex is WebException)
                    await _message.Mensagem("Ops, algo está errado", "Sua conexão falhou. Aguarde alguns instantes e tente novamente.", "Ok, entendi");
                else
                    await _message.Mensagem("Ops, algo está errado", "Não foi possível carregar as instruções da mensalidade", "Ok, entendi");
            }
            finally
            {
                SnCarregandoInstrucoes = false;
            }
        }

        private async Task AbrirLinkPixAsync()
        {
            try
            {
                // Opens DsLinkPix with the system-preferred browser launch mode from
                // Xamarin.Essentials.
                await Browser.OpenAsync(Mensalidade.DsLinkPix, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                // The error report is tagged with the record id and the link itself, so a bad link
                // can be traced.
                AnalyticsPlugin.Instance.TrackError(ex, new Dictionary<string, string>
                {
                    { CD_MENSALIDADE, Mensalidade.CdMensalidade.ToString() },
                    { "ds_link_pix", Mensalidade.DsLinkPix }
                });
                await _message.Mensagem("Ops, algo está errado", "Não foi possível abrir o navegador para visualizar o link de pagamento com o Pix. Verifique se o seu navegador está configurado como aplicativo padrão para visualização de links.", "Ok, entendi");
            }
        }

        private async Task BaixarBoleto()
        {
            if (SnBaixandoBoleto)
                return;

            // The storage permission is checked before the try block. Without it, the user is sent
            // to SolicitarStorageViewModel and the method returns with _existeArquivoBoleto
            // unchanged, so BaixarVisualizar does not try to open anything.
            if (!await _permissao.Verificar<Xamarin.Essentials.Permissions.BasePermission>(PermissaoPlugin.STORAGE))
            {
                await _navigation.PushModalAsync<SolicitarStorageViewModel>(string.Empty);
                return;
            }

            try
            {
                if (!ConnectivityPlugin.Instance.VerificarConexao())
                    throw new MobileException(ExceptionConstant.SemConexaoComInternet);

                SnBaixandoBoleto = true;

                // The response is read fully into a byte array and written under _nomeArquivo in
                // the download directory.
                var httpResponse = await _api.BaixarBoleto(_cdMensalidade);
                var dados = await httpResponse.ReadAsByteArrayAsync();

                await _arquivo.Salvar(_diretorio.CarregarDiretorioDownload(AppConfig.DiretorioMidiaMensalidade), _nomeArquivo, dados);
                // The caption and the flag change only after the save succeeds; an exception skips
                // both, so the button keeps offering the download.
                DsTextoBotaoBaixarVisualizar = "Visualizar boleto";
                _existeArquivoBoleto = true;
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);

                if (ex is MobileException)
                    await _message.Mensagem("Ops, algo está errado", ex.Message, "Ok, entendi");
                else
                    await _message.Mensagem("Ops, algo está errado", "Não foi possível realizar o download do boleto. Aguarde alguns instantes e tente novamente.", "Ok, entendi");
            }
            finally
            {
                SnBaixandoBoleto = false;
            }
        }

        private async Task AbrirArquivo()
        {
            try
            {
                // Opens the file from the same directory and name that Init checks and
                // BaixarBoleto writes.
                await _arquivo.Abrir(_diretorio.CarregarDiretorioDownload(AppConfig.DiretorioMidiaMensalidade), _nomeArquivo);
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                var mensagem = "Não foi possível abrir o arquivo solicitado. Aguarde alguns instantes e tente novamente.";
                // A MobileException carries its own message for the user; any other failure gets
                // the default text above.
                if (ex is MobileException)
                    mensagem = ex.Message;

                await _message.Mensagem("Ops, algo está errado", mensagem, "Ok, entendi");
            }
        }
    }
}
