/*
 * Backs a routine list screen. On Init it reads the enrolment of the selected profile from
 * configuration, loads that enrolment's routines for the current period filter from the routine
 * repository, caches them in _rotinas, and copies them into the bound Rotinas collection. A
 * free-text search filters that cache in memory. A new period arriving through AtualizarFiltro
 * reloads from the repository and then applies the search again. Tapping a routine pushes its
 * detail screen, and the filter screen opens modally with the current period. Errors during the
 * first load are tracked, and only MobileException messages reach the user.
 */
using Core.Constants;
using Core.DTOs;
using Core.Exceptions;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class RotinaViewModel : BaseViewModel
    {
        private readonly IRotinaRepository _rotina;
        private readonly IConfiguracaoRepository _configuracao;
        private readonly IMessageRepository _message;
        private readonly INavigationRepository _navigation;

        /// <summary>
        /// Set from the selected profile's enrolment during Init; without one CarregarRotinas
        /// returns no routines.
        /// </summary>
        private int? _cdMatricula;

        /// <summary>
        /// Init returns void, so the load is started and its task kept here rather than awaited;
        /// failures are handled inside TaskInit itself.
        /// </summary>
        private Task _taskInit;
        /// <summary>
        /// Full result of the last repository load. Search results are derived from it and never
        /// replace it, so clearing the search restores the whole list without querying the
        /// repository again.
        /// </summary>
        private IList<RotinaModel> _rotinas = new List<RotinaModel>();
        /// <summary>
        /// Period sent both to the repository and to the filter screen. It starts as the DTO's
        /// default and is replaced as a whole by AtualizarFiltro.
        /// </summary>
        private FiltroRotinaPeriodoDTO _filtroPeriodo;


        private ObservableCollection<RotinaModel> _rotinasExibidas;
        /// <summary>
        /// Bound list. PopularRotinas clears and refills this same instance instead of assigning a
        /// new collection, so the view keeps its binding and receives change notifications.
        /// </summary>
        public ObservableCollection<RotinaModel> Rotinas
        {
            get => _rotinasExibidas;
            private set
            {
                if (Equals(Rotinas, value))
                    return;

                _rotinasExibidas = value;
                OnPropertyChanged(nameof(Rotinas));
            }
        }


        private string _textoBusca;
        /// <summary>
        /// Setting the text only raises a change notification; the list is filtered only when
        /// BuscarPorTextoCommand runs or Reload is called.
        /// </summary>
        public string TextoBusca
        {
            get => _textoBusca;
            set
            {
                if (string.Equals(_textoBusca, value, StringComparison.Ordinal))
                    return;

                _textoBusca = value;
                OnPropertyChanged(nameof(TextoBusca));
            }
        }

        private string _descricaoFiltroPeriodo;
        public string DescricaoFiltroPeriodo
        {
            get => _descricaoFiltroPeriodo;
            set
            {
                if (string.Equals(_descricaoFiltroPeriodo, value, StringComparison.Ordinal))
                    return;

                _descricaoFiltroPeriodo = value;
                OnPropertyChanged(nameof(DescricaoFiltroPeriodo));
            }
        }

        private Command _navegarParaDetalhesCommand;

        public Command NavegarParaDetalhesCommand
        {
            get => _navegarParaDetalhesCommand;
            private set
            {
                if (Equals(_navegarParaDetalhesCommand, value))
                    return;

                _navegarParaDetalhesCommand = value;
                OnPropertyChanged(nameof(NavegarParaDetalhesCommand));
            }
        }

        private Command _buscarPorTextoCommand;
        public Command BuscarPorTextoCommand
        {
            get => _buscarPorTextoCommand;
            private set
            {
                if (Equals(_buscarPorTextoCommand, value))
                    return;

                _buscarPorTextoCommand = value;
                OnPropertyChanged(nameof(BuscarPorTextoCommand));
            }
        }


        private Command _abrirTelaFiltroPeriodoCommand;
        public Command AbrirTelaFiltroPeriodoCommand
        {
            get => _abrirTelaFiltroPeriodoCommand;
            private set
            {
                if (Equals(_abrirTelaFiltroPeriodoCommand, value))
                    return;

                _abrirTelaFiltroPeriodoCommand = value;
                OnPropertyChanged(nameof(AbrirTelaFiltroPeriodoCommand));
            }
        }

        #region Construtor
        public RotinaViewModel(
            IRotinaRepository rotina,
            IConfiguracaoRepository configuracao,
            IMessageRepository message,
            INavigationRepository navigation)
        {
            _rotina = rotina;
            _configuracao = configuracao;
            _message = message;
            _navigation = navigation;

            _filtroPeriodo = new FiltroRotinaPeriodoDTO();

            Rotinas = new ObservableCollection<RotinaModel>();


            // Command<RotinaModel> receives the tapped item as its command parameter.
            NavegarParaDetalhesCommand = new Command<RotinaModel>(async obj => await NavegarParaDetalhes(obj));
            BuscarPorTextoCommand = new Command(() => BuscarPorTexto());
            AbrirTelaFiltroPeriodoCommand = new Command(async () => await AbrirTelaFiltroPeriodo());
        }
        #endregion


        #region Tasks - async/await

        #region TaskNavegacao
        private async Task NavegarParaDetalhes(RotinaModel rotinaModel)
        {
            var parametros = new Dictionary<string, string>
            {
                {"cd_rotina", rotinaModel.CdRotina.ToString()},
            };

            // The page title is the routine date in the current culture's long date pattern ("D"),
            // and the detail screen receives the routine id under cd_rotina.
            await _navigation.PushAsync<RotinaDetalheViewModel>($"{rotinaModel.DtRotina:D}", parametros);
        }

        private void BuscarPorTexto()
        {
            var rotinas = CarregarRotinasPorTexto();
            PopularRotinas(rotinas);
        }

        /// <summary>
        /// Matching ignores case, because both sides go through ToLower, and succeeds when either
        /// description contains the text; null descriptions are skipped. For example, the text
        /// "Lanche" matches a detail of "lanche da tarde". With no usable text, the cached list
        /// itself is returned.
        /// </summary>
        private IList<RotinaModel> CarregarRotinasPorTexto()
        {
            if (IsTextoBuscaInvalido())
                return _rotinas;

            return _rotinas.Where(r =>
                r.MeDescricaoAtividadeOpcao != null && r.MeDescricaoAtividadeOpcao.ToLower().Contains(TextoBusca.ToLower()) ||
                r.MeDescricaoDetalhe != null && r.MeDescricaoDetalhe.ToLower().Contains(TextoBusca.ToLower()))
            .ToList();
        }

        /// <summary>
        /// Null, empty or whitespace-only text counts as no search.
        /// </summary>
        private bool IsTextoBuscaInvalido()
        {
            return string.IsNullOrEmpty(TextoBusca) || string.IsNullOrWhiteSpace(TextoBusca);
        }

        private async Task AbrirTelaFiltroPeriodo()
        {
            // The current period goes as strings from ToString() under DT_INICIO and DT_FIM, and
            // the screen opens modally with the title Filtro.
            var parametros = new Dictionary<string, string>
            {
                { "DT_INICIO", _filtroPeriodo.DtInicio.ToString() },
                { "DT_FIM", _filtroPeriodo.DtFim.ToString() }
            };

            await _navigation.PushModalAsync<RotinaFiltroViewModel>("Filtro", parametros);
        }
        #endregion

        #region TaskInit
        public override void Init()
        {
            _taskInit = TaskInit();
        }

        /// <summary>
        /// Order matters: when no enrolment is found, AtribuirMatriculaUsuarioLogado throws, so
        /// neither the load nor the description update runs, and the catch reports the error.
        /// </summary>
        private async Task TaskInit()
        {
            try
            {
                AtribuirMatriculaUsuarioLogado();
                CarregarEPopularRotinas();
                AtualizarDescricaoFiltroPeriodo();
            }
            catch (Exception exception)
            {
                // Every exception is tracked, but MostrarMensagemExcecao shows a message only for
                // a MobileException.
                AnalyticsPlugin.Instance.TrackError(exception);
                await MostrarMensagemExcecao(exception);
            }
        }

        private void AtribuirMatriculaUsuarioLogado()
        {
            var configuracao = _configuracao.Carregar();
            // Any missing link in the configuration → profile → enrolment chain leaves the
            // enrolment null, which leads to the throw below.
            _cdMatricula = configuracao?.ObjPerfilSelecionado?.ObjMatriculaSelecionada?.CdMatricula;

            if (!_cdMatricula.HasValue)
                throw new MobileException(ExceptionConstant.ImpossivelCarregarInformacoesUsuarioLogado);
        }

        private void CarregarEPopularRotinas()
        {
            _rotinas = CarregarRotinas();
            PopularRotinas(_rotinas);
        }


        private IList<RotinaModel> CarregarRotinas()
        {
            if (!_cdMatricula.HasValue)
                return new List<RotinaModel>();

            return _rotina.CarregarRotinas(_cdMatricula.Value, _filtroPeriodo);
        }


        private void PopularRotinas(IList<RotinaModel> rotinas)
        {
            if (Rotinas.Count > 0)
                Rotinas.Clear();

            foreach (var rotina in rotinas)
                Rotinas.Add(rotina);
        }



        private async Task MostrarMensagemExcecao(Exception exception)
        {
            // Other exception types are only tracked and show nothing to the user.
            if (exception is MobileException)
                await _message.Mensagem("Ops, algo está errado", exception.Message, "Ok, entendi");
        }
        #endregion
        #endregion

        #region Metodos Publicos
        /// <summary>
        /// With no search text this reloads from the repository; with text it only filters the
        /// cached _rotinas again, without a new query.
        /// </summary>
        public override void Reload()
        {
            if (IsTextoBuscaInvalido())
            {
                CarregarEPopularRotinas();
                return;
            }

            BuscarPorTexto();
        }

        /// <summary>
        /// Called from another screen with a new period. It repopulates the list, updates the
        /// description, then applies the search again. A Command built without a canExecute always
        /// reports true, so the search always runs; with blank text this fills the full list a
        /// second time.
        /// </summary>
        public void AtualizarFiltro(FiltroRotinaPeriodoDTO filtroPeriodo)
        {
            _filtroPeriodo = filtroPeriodo;

            CarregarEPopularRotinas();
            AtualizarDescricaoFiltroPeriodo();

            if (BuscarPorTextoCommand.CanExecute(null))
                BuscarPorTextoCommand.Execute(null);
        }


        private void AtualizarDescricaoFiltroPeriodo()
        {
            // The description shown is whatever the DTO's ToString returns.
            DescricaoFiltroPeriodo = _filtroPeriodo.ToString();
        }
        #endregion
    }
}
