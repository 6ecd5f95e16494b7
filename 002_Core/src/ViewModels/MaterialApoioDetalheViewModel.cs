/*
 * Shows one support material and its attached files, loading both from repositories when Init
 * receives navigation parameters, then marking the material as read. Init accepts two parameter
 * sets: the list route with turma and matrícula codes, which is checked first, and the timeline
 * route with a pessoa code. Files are downloaded through IDownloadManager. Each DTO's DownloadId
 * links it to the progress and completion messages that arrive through MessagingCenter between
 * OnAppearing and OnDisappearing. Changes to a file's download state are written back through
 * AtualizarProgressoDownload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Core.Constants;
using Core.DTOs;
using Core.Exceptions;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class MaterialApoioDetalheViewModel : BaseViewModel
    {
        /// <summary>
        /// Keys of the navigation parameter dictionary read by Init. MaterialApoioListaViewModel
        /// fills the first four when it opens this page.
        /// </summary>
        public const string CD_MATERIAL_APOIO = "cd_material_apoio";
        public const string CD_DISCIPLINA = "cd_disciplina";
        public const string CD_MATRICULA = "cd_matricula";
        public const string CD_TURMA_MATRICULA = "cd_turma_matricula";
        public const string CD_PESSOA = "cd_pessoa";
        /// <summary>
        /// Messaging-center message names and the keys of their payload dictionary. The senders of
        /// download progress and completion must use these same strings for the handlers in
        /// OnAppearing to react.
        /// </summary>
        public const string DOWNLOAD_PROGRESSO_MS = "DOWNLOAD_PROGRESSO_MS_MATERIAL_APOIO";
        public const string DOWNLOAD_FINAL_MS = "DOWNLOAD_FINAL_MS_MATERIAL_APOIO";
        public const string DOWNLOAD_ID = "DOWNLOAD_ID";
        public const string DOWNLOAD_PORCENTAGEM = "DOWNLOAD_PORCENTAGEM";
        public const string DOWNLOAD_BAIXADO = "DOWNLOAD_BAIXADO";
        public const string DOWNLOAD_TOTAL = "DOWNLOAD_TOTAL";

        private readonly INavigationRepository _navigation;
        private readonly IMessageRepository _message;
        private readonly IMaterialApoioRepository _materialApoio;
        private readonly IMaterialApoioArquivoRepository _materialApoioArquivo;
        private readonly IDownloadManager _downloadManager;
        private readonly IDiretorio _diretorio;
        private readonly IArquivo _arquivo;
        private readonly IPermissao _permissao;

        /// <summary>
        /// Null until Init finds a matching parameter set and the repository returns a material.
        /// CarregarArquivos, MarcarLido and AbrirLinkMaterial each return early on null.
        /// </summary>
        private MaterialApoioModel _material;
        public MaterialApoioModel Material
        {
            get => _material;
            private set => AtribuirCampo(ref _material, value);
        }

        /// <summary>
        /// Files of the material. Each DTO carries its own download state (DownloadId, SnBaixando,
        /// SnBaixado and the progress values), which the commands and message handlers update in
        /// place.
        /// </summary>
        private ObservableCollection<MaterialApoioArquivoDTO> _arquivos;
        public ObservableCollection<MaterialApoioArquivoDTO> Arquivos
        {
            get => _arquivos;
            set => AtribuirCampo(ref _arquivos, value);
        }

        private Command _baixarConteudoCommand;
        public Command BaixarConteudoCommand
        {
            get => _baixarConteudoCommand;
            private set => AtribuirCampo(ref _baixarConteudoCommand, value);
        }

        private Command _cancelarDownloadCommand;
        public Command CancelarDownloadCommand
        {
            get => _cancelarDownloadCommand;
            private set => AtribuirCampo(ref _cancelarDownloadCommand, value);
        }

        private Command _abrirDownloadCommand;
        public Command AbrirDownloadCommand
        {
            get => _abrirDownloadCommand;
            private set => AtribuirCampo(ref _abrirDownloadCommand, value);
        }

        private Command _abrirLinkMaterialCommand;
        public Command AbrirLinkMaterialCommand
        {
            get => _abrirLinkMaterialCommand;
            private set => AtribuirCampo(ref _abrirLinkMaterialCommand, value);
        }

        public MaterialApoioDetalheViewModel(INavigationRepository navigation, 
                                             IMessageRepository message, 
                                             IMaterialApoioRepository materialApoio,
                                             IMaterialApoioArquivoRepository materialApoioArquivo,
                                             IDownloadManager downloadManager,
                                             IDiretorio diretorio,
                                             IArquivo arquivo,
                                             IPermissao permissao)
        {
            _navigation = navigation;
            _message = message;
            _materialApoio = materialApoio;
            _materialApoioArquivo = materialApoioArquivo;
            _downloadManager = downloadManager;
            _diretorio = diretorio;
            _arquivo = arquivo;
            _permissao = permissao;
            Arquivos = new ObservableCollection<MaterialApoioArquivoDTO>();

            // The three file commands take the tapped file's DTO as their parameter, while the
            // link command works on Material.
            BaixarConteudoCommand = new Command<MaterialApoioArquivoDTO>(async (obj) => await BaixarConteudo(obj));
            CancelarDownloadCommand = new Command<MaterialApoioArquivoDTO>(async (obj) => await CancelarDownload(obj));
            AbrirDownloadCommand = new Command<MaterialApoioArquivoDTO>(async (obj) => await AbrirDownload(obj));
            AbrirLinkMaterialCommand = new Command(async () => await AbrirLinkMaterial());
        }

        /// <summary>
        /// The list route is tested first, so a dictionary holding the keys of both routes loads
        /// through CarregarPorId. With neither key set present nothing is loaded and the page stays
        /// empty.
        /// </summary>
        public override void Init(Dictionary<string, string> parametros)
        {
            if (IsParametrosListaMateriais(parametros))
            {
                InitParametrosListaMateriais(parametros);
                return;
            }
            else if (IsParametrosLinhaDoTempo(parametros))
            {
                InitParametrosLinhaDoTempo(parametros);
                return;
            }
        }

        private void InitParametrosListaMateriais(Dictionary<string, string> parametros)
        {
            int? cdMaterialApoio = null;
            int? cdDisciplina = null;
            int? cdTurmaMatricula = null;
            int? cdMatricula = null;

            // Convert.ToInt32 throws FormatException for a non-numeric value, and that exception
            // escapes Init.
            cdMaterialApoio = Convert.ToInt32(parametros[CD_MATERIAL_APOIO]);
            cdDisciplina = Convert.ToInt32(parametros[CD_DISCIPLINA]);
            cdTurmaMatricula = Convert.ToInt32(parametros[CD_TURMA_MATRICULA]);
            cdMatricula = Convert.ToInt32(parametros[CD_MATRICULA]);

            if (!cdMaterialApoio.HasValue ||
                !cdDisciplina.HasValue ||
                !cdTurmaMatricula.HasValue ||
                !cdMatricula.HasValue)
                return;

            // Order matters: CarregarArquivos and MarcarLido read the Material set here.
            CarregarMaterial(cdMaterialApoio.Value, cdDisciplina.Value, cdTurmaMatricula.Value, cdMatricula.Value);
            CarregarArquivos();
            MarcarLido();
        }

        private void InitParametrosLinhaDoTempo(Dictionary<string, string> parametros)
        {
            int? cdMaterialApoio = null;
            int? cdDisciplina = null;
            int? cdPessoa = null;

            cdMaterialApoio = Convert.ToInt32(parametros[CD_MATERIAL_APOIO]);
            cdDisciplina = Convert.ToInt32(parametros[CD_DISCIPLINA]);
            cdPessoa = Convert.ToInt32(parametros[CD_PESSOA]);

            if (!cdMaterialApoio.HasValue ||
                !cdDisciplina.HasValue ||
                !cdPessoa.HasValue)
                return;

            CarregarMaterialDaLinhaDoTempo(cdMaterialApoio.Value, cdDisciplina.Value, cdPessoa.Value);
            CarregarArquivos();
            MarcarLido();
        }

        /// <summary>
        /// True only when all four keys are present; their values are not checked.
        /// </summary>
        private bool IsParametrosListaMateriais(Dictionary<string, string> parametros)
        {
            if (parametros.ContainsKey(CD_MATERIAL_APOIO) &&
                parametros.ContainsKey(CD_DISCIPLINA) &&
                parametros.ContainsKey(CD_TURMA_MATRICULA) &&
                parametros.ContainsKey(CD_MATRICULA))
                return true;

            return false;
        }

        private bool IsParametrosLinhaDoTempo(Dictionary<string, string> parametros)
        {
            if (parametros.ContainsKey(CD_MATERIAL_APOIO) &&
                parametros.ContainsKey(CD_DISCIPLINA) &&
                parametros.ContainsKey(CD_PESSOA))
                return true;

            return false;
        }

        private void CarregarMaterial(int cdMaterialApoio, int cdDisciplina, int cdTurmaMatricula, int cdMatricula)
        {
            Material = _materialApoio.CarregarPorId(cdMaterialApoio, cdMatricula, cdDisciplina, cdTurmaMatricula);
        }

        private void CarregarMaterialDaLinhaDoTempo(int cdMaterialApoio, int cdDisciplina, int cdPessoa)
        {
            Material = _materialApoio.CarregarPorPessoa(cdMaterialApoio, cdPessoa, cdDisciplina);
        }

        /// <summary>
        /// Uses the codes of the loaded material rather than the raw parameters, and appends to
        /// Arquivos without clearing it first.
        /// </summary>
        private void CarregarArquivos()
        {
            if (Material == null)
                return;

            var arquivos = _materialApoioArquivo.CarregarArquivos(Material.CdMaterialApoio, 
                                                                  Material.CdMatricula, 
                                                                  Material.CdDisciplina, 
                                                                  Material.CdTurma);

            foreach (var arquivo in arquivos)
                Arquivos.Add(arquivo);
        }

        private void MarcarLido()
        {
            if (Material == null)
                return;

            // Only an unread material is marked. In that case the discipline and class codes are
            // also stored in static fields of MaterialApoioViewModel.
            if (!Material.SnLido)
            {
                _materialApoio.MarcarLido(Material.CdMaterialApoio, Material.CdMatricula, Material.CdDisciplina, Material.CdTurma);

                MaterialApoioViewModel.IdDisciplinaAtualizar = Material.CdDisciplina;
                MaterialApoioViewModel.IdTurmaAtualizar = Material.CdTurma;
            }
        }

        /// <summary>
        /// Subscriptions are made each time the page appears and removed in OnDisappearing, so
        /// messages sent while the page is hidden do not reach Arquivos. A message whose
        /// DOWNLOAD_ID matches no file is ignored.
        /// </summary>
        public override void OnAppearing()
        {
            MessagingCenter.Subscribe<object, Dictionary<string, dynamic>>(this, DOWNLOAD_PROGRESSO_MS, (sender, dados) =>
            {
                var materialArquivoDto = Arquivos.Where(c => c.DownloadId == dados[DOWNLOAD_ID]).FirstOrDefault();
                if (materialArquivoDto != null)
                {
                    materialArquivoDto.VlProgresso = dados[DOWNLOAD_PORCENTAGEM];
                    materialArquivoDto.VlTamanhoBaixado = dados[DOWNLOAD_BAIXADO];
                    materialArquivoDto.VlTamanhoTotal = dados[DOWNLOAD_TOTAL];   
                }
            });

            // On completion the file is shown as fully downloaded: progress 1 and downloaded size
            // equal to total. DownloadId is cleared so later messages carrying the old id no
            // longer match, and the new state is persisted.
            MessagingCenter.Subscribe<object, Dictionary<string, dynamic>>(this, DOWNLOAD_FINAL_MS, (sender, dados) =>
            {
                var materialArquivoDto = Arquivos.Where(c => c.DownloadId == dados[DOWNLOAD_ID]).FirstOrDefault();
                if (materialArquivoDto != null)
                {
                    materialArquivoDto.VlProgresso = 1;
                    materialArquivoDto.VlTamanhoBaixado = materialArquivoDto.VlTamanhoTotal;
                    materialArquivoDto.VlTamanhoTotal = materialArquivoDto.VlTamanhoTotal;
                    materialArquivoDto.DownloadId = null;
                    materialArquivoDto.SnBaixado = true;
                    materialArquivoDto.SnBaixando = false;

                    _materialApoioArquivo.AtualizarProgressoDownload(materialArquivoDto);
                }
            });
        }

        public override void OnDisappearing()
        {
            // Dictionary<string, object> is the same runtime type as the Dictionary<string,
            // dynamic> used in OnAppearing, so these calls match those subscriptions.
            MessagingCenter.Unsubscribe<object, Dictionary<string, object>>(this, DOWNLOAD_PROGRESSO_MS);
            MessagingCenter.Unsubscribe<object, Dictionary<string, object>>(this, DOWNLOAD_FINAL_MS);
        }

        /// <summary>
        /// A file that is already downloading ignores further taps. Without storage permission, a
        /// request page is pushed modally and the download is not started, so the user has to tap
        /// again after granting it.
        /// </summary>
        async Task BaixarConteudo(MaterialApoioArquivoDTO materialArquivoDTO)
        {
            if (materialArquivoDTO.SnBaixando)
                return;

            var temPermissao = await _permissao.Verificar<Permissions.BasePermission>(PermissaoPlugin.STORAGE);
            if (!temPermissao)
            {
                await _navigation.PushModalAsync<SolicitarStorageViewModel>(string.Empty);
                return;
            }

            await ProgressoDownload(materialArquivoDTO);
        }

        /// <summary>
        /// The download URL is the configured base plus the file code, so code 42 gives base +
        /// "/42". The returned id is stored so progress messages can find this DTO, and the state
        /// is persisted. Only a MobileException, such as the no-connection case, shows a message;
        /// any other error is only tracked.
        /// </summary>
        async Task ProgressoDownload(MaterialApoioArquivoDTO materialArquivoDTO)
        {
            try
            {
                if (!ConnectivityPlugin.Instance.VerificarConexao())
                    throw new MobileException(ExceptionConstant.SemConexaoComInternet);

                var downloadId = _downloadManager.Download($"{AppConfig.ApiRoboMaterialArquivoUrl}/{materialArquivoDTO.CdMaterialApoioArquivo}", materialArquivoDTO.DsNomeArquivo);
                materialArquivoDTO.DownloadId = downloadId;
                materialArquivoDTO.SnBaixando = true;
                _materialApoioArquivo.AtualizarProgressoDownload(materialArquivoDTO);
            }
            catch (Exception e)
            {
                AnalyticsPlugin.Instance.TrackError(e);
                if (e is MobileException)
                    await _message.Mensagem("Ops, algo está errado", e.Message, "Ok, entendi");
            }
        }

        /// <summary>
        /// Cancellation is awaited before the flags are cleared and persisted, so the DTO returns
        /// to the not-downloading state only afterwards.
        /// </summary>
        async Task CancelarDownload(MaterialApoioArquivoDTO materialArquivoDTO)
        {
            await _downloadManager.Cancelar(materialArquivoDTO.DownloadId);
            materialArquivoDTO.SnBaixando = false;
            materialArquivoDTO.DownloadId = null;
            _materialApoioArquivo.AtualizarProgressoDownload(materialArquivoDTO);
        }

        /// <summary>
        /// The file is looked up in the media download directory under DsNomeArquivo. When it is
        /// missing, the DTO is reset to not downloaded and persisted before the MobileException is
        /// thrown, so it can be downloaded again. That exception's text is shown, while any other
        /// failure shows the generic message.
        /// </summary>
        async Task AbrirDownload(MaterialApoioArquivoDTO materialArquivoDTO)
        {
            try
            {
                if (!_arquivo.Verificar(Path.Combine(_diretorio.CarregarDiretorioDownload(AppConfig.DiretorioMidia), materialArquivoDTO.DsNomeArquivo)))
                {
                    materialArquivoDTO.SnBaixado = false;
                    materialArquivoDTO.DownloadId = null;
                    _materialApoioArquivo.AtualizarProgressoDownload(materialArquivoDTO);
                    throw new MobileException(ExceptionConstant.ArquivoNaoEncontradoBaixarNovamente);
                }

                await _arquivo.Abrir(_diretorio.CarregarDiretorioDownload(AppConfig.DiretorioMidia), materialArquivoDTO.DsNomeArquivo);
            }
            catch (Exception e)
            {
                AnalyticsPlugin.Instance.TrackError(e);

                var mensagem = "Não foi possível abrir o arquivo solicitado. Aguarde alguns instantes e tente novamente.";
                if (e is MobileException)
                    mensagem = e.Message;

                await _message.Mensagem("Ops, algo está errado", mensagem, "Ok, entendi");
            }
        }

        async Task AbrirLinkMaterial()
        {
            // A null Material, an empty link or one that is not an absolute address does nothing.
            if (string.IsNullOrEmpty(Material?.DsLinkMaterial))
                return;

            if (!Uri.TryCreate(Material.DsLinkMaterial, UriKind.Absolute, out Uri uri))
                return;

            // The bool returned by TryOpenAsync is not used, so a link that no app can open ends
            // without any feedback.
            await Launcher.TryOpenAsync(uri);
        }
    }
}
