/*
 * Loads the tasks of the logged-in user's selected enrollment for a period filter and shows them
 * in Tarefas, with a case-insensitive text search over the task text. Init starts TaskInit without
 * waiting for it. TaskInit resolves the enrollment, loads tasks from the repository into the
 * cached _tarefas, copies them into Tarefas and sets the period description. Text search only
 * filters the cached list, so Tarefas holds the visible subset and _tarefas holds the whole result
 * of the last load. AtualizarFiltro and Reload decide whether to query the repository again or
 * only filter again.
 */
using Core.Constants;
using Core.DTOs;
using Core.Exceptions;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Core.ViewModels
{
    public class TarefaViewModel : BaseViewModel
    {
        private readonly ITarefaRepository _tarefa;
        private readonly IConfiguracaoRepository _configuracao;
        private readonly IMessageRepository _message;
        private readonly INavigationRepository _navigation;

        /// <summary>
        /// Enrollment code of the selected profile; it stays null if TaskInit fails, and then
        /// CarregarTarefas returns an empty list without querying.
        /// </summary>
        private int? _cdMatricula;
        /// <summary>
        /// Init stores this task without awaiting it, so TaskInit must catch its own exceptions.
        /// </summary>
        private Task _taskInit;

        /// <summary>
        /// Full result of the last repository load; searches filter this list, so clearing the
        /// search text brings back every loaded task.
        /// </summary>
        private IList<TarefaModel> _tarefas = new List<TarefaModel>();
        /// <summary>
        /// Period passed to the repository and to the filter screen; it starts as a
        /// default-constructed DTO.
        /// </summary>
        private FiltroTarefaPeriodoDTO _filtroPeriodo;

        /// <summary>
        /// The constructor creates one instance that PopularTarefas clears and refills, so bindings
        /// get item change notifications instead of a new reference.
        /// </summary>
        private ObservableCollection<TarefaModel> _tarefasExibidas;
        private string _textoBusca;
        private string _descricaoFiltroPeriodo;
        private Command _navegarParaDetalhesCommand;
        private Command _buscarPorTextoCommand;
        private Command abrirTelaFiltroPeriodoCommand;

        public ObservableCollection<TarefaModel> Tarefas
        {
            get => _tarefasExibidas;
            private set
            {
                if (Equals(Tarefas, value)) return;

                _tarefasExibidas = value;
                OnPropertyChanged();
            }
        }

        public TarefaViewModel(
            ITarefaRepository tarefa,
            IConfiguracaoRepository configuracao,
            IMessageRepository message,
            INavigationRepository navigation)
        {
            _tarefa = tarefa;
            _configuracao = configuracao;
            _message = message;
            _navigation = navigation;

            _filtroPeriodo = new FiltroTarefaPeriodoDTO();

            Tarefas = new ObservableCollection<TarefaModel>();

            NavegarParaDetalhesCommand = new Command<TarefaModel>(async obj => await NavegarParaDetalhes(obj));
            BuscarPorTextoCommand = new Command(BuscarPorTexto);
            AbrirTelaFiltroPeriodoCommand = new Command(async () => await AbrirTelaFiltroPeriodo());
        }

        public string TextoBusca
        {
            get => _textoBusca;
            set
            {
                if (string.Equals(_textoBusca, value, StringComparison.Ordinal)) return;

                _textoBusca = value;
                OnPropertyChanged();
            }
        }

        public string DescricaoFiltroPeriodo
        {
            get => _descricaoFiltroPeriodo;
            set
            {
                if (string.Equals(_descricaoFiltroPeriodo, value, StringComparison.Ordinal)) return;

                _descricaoFiltroPeriodo = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Passes the task's four codes as strings under fixed keys; tarefaModel must not be null.
        /// </summary>
        private async Task NavegarParaDetalhes(TarefaModel tarefaModel)
        {
            var param = new Dictionary<string, string>();
            param.Add("cd_tarefa", tarefaModel.CdTarefa.ToString());
            param.Add("cd_pessoa", tarefaModel.CdPessoa.ToString());
            param.Add("cd_turma", tarefaModel.CdTurma.ToString());
            param.Add("cd_disciplina", tarefaModel.CdDisciplina.ToString());

            await _navigation.PushAsync<TarefaDetalheViewModel>("Detalhes da tarefa", param);
        }

        public Command NavegarParaDetalhesCommand
        {
            get => _navegarParaDetalhesCommand;
            private set
            {
                if (Equals(_navegarParaDetalhesCommand, value)) return;

                _navegarParaDetalhesCommand = value;
                OnPropertyChanged();
            }
        }

        private void BuscarPorTexto()
        {
            // Filters only the cached _tarefas and never calls the repository.
            var tarefas = CarregarTarefasPorTexto();
            PopularTarefas(tarefas);
        }

        private IList<TarefaModel> CarregarTarefasPorTexto()
        {
            // Empty or whitespace-only text returns the whole cached list itself, not a copy.
            if(IsTextoBuscaInvalido())
                return _tarefas;

            // Both sides are lowercased, so "Prova" matches a MeTarefa of "Lista de prova 2";
            // tasks whose MeTarefa is null never match.
            return _tarefas
                .Where(r => r.MeTarefa != null && r.MeTarefa.ToLower().Contains(TextoBusca.ToLower()))
                .ToList();
        }

        private bool IsTextoBuscaInvalido()
        {
            return string.IsNullOrEmpty(TextoBusca) || string.IsNullOrWhiteSpace(TextoBusca);
        }

        public Command BuscarPorTextoCommand
        {
            get => _buscarPorTextoCommand;
            private set
            {
                if (Equals(_buscarPorTextoCommand, value)) return;

                _buscarPorTextoCommand = value;
                OnPropertyChanged();
            }
        }

        private async Task AbrirTelaFiltroPeriodo()
        {
            // Sends the current period bounds as text so the filter screen can show them.
            var param = new Dictionary<string, string>
            {
                { "DT_INICIO", _filtroPeriodo.DtInicio.ToString() },
                { "DT_FIM", _filtroPeriodo.DtFim.ToString() }
            };

            // Opens the filter screen as a modal; AtualizarFiltro is the public method that
            // applies a new period here.
            await _navigation.PushModalAsync<TarefaFiltroViewModel>("Filtro", param);
        }

        public Command AbrirTelaFiltroPeriodoCommand
        {
            get => abrirTelaFiltroPeriodoCommand;
            private set
            {
                if (Equals(abrirTelaFiltroPeriodoCommand, value)) return;

                abrirTelaFiltroPeriodoCommand = value;
                OnPropertyChanged();
            }
        }

        public override void Init()
        {
            _taskInit = TaskInit();
        }

        private async Task TaskInit()
        {
            try
            {
                // Must run first: CarregarTarefas reads _cdMatricula, and a missing enrollment
                // throws here and skips the load.
                AtribuirMatriculaUsuarioLogado();
                CarregarEPopularTarefas();
                AtualizarDescricaoFiltroPeriodo();
            }
            catch (Exception exception)
            {
                // Every exception is tracked, but only MobileException is shown to the user (see
                // MostrarMensagemExcecao).
                AnalyticsPlugin.Instance.TrackError(exception);
                await MostrarMensagemExcecao(exception);
            }
        }

        private void AtribuirMatriculaUsuarioLogado()
        {
            // Any null link in this chain leaves _cdMatricula null, which leads to the exception
            // below.
            var configuracao = _configuracao.Carregar();

            _cdMatricula = configuracao?.ObjPerfilSelecionado?.ObjMatriculaSelecionada?.CdMatricula;

            if (_cdMatricula.HasValue == false)
                throw new MobileException(ExceptionConstant.ImpossivelCarregarInformacoesUsuarioLogado);
        }

        private void CarregarEPopularTarefas()
        {
            // Replaces the cache before filling the list, so later searches filter the new data.
            _tarefas = CarregarTarefas();
            PopularTarefas(_tarefas);
        }

        private IList<TarefaModel> CarregarTarefas()
        {
            if (!_cdMatricula.HasValue)
                return new List<TarefaModel>();

            return _tarefa.CarregarTarefas(_cdMatricula.Value, _filtroPeriodo);
        }

        private void PopularTarefas(IList<TarefaModel> tarefas)
        {
            // Keeps the same collection instance; each Add raises its own change notification.
            if (Tarefas.Count > 0)
                Tarefas.Clear();

            foreach (var t in tarefas)
            {
                Tarefas.Add(t);
            }
        }

        private async Task MostrarMensagemExcecao(Exception exception)
        {
            // Exceptions of other types fall through without showing any message.
            switch (exception)
            {
                case MobileException _:
                    await _message.Mensagem("Ops, algo está errado", exception.Message, "Ok, entendi");
                    break;
            }
        }

        /// <summary>
        /// With no search text this queries the repository again; with search text it only filters
        /// the cached list again, so a search hides any new data until the text is cleared.
        /// </summary>
        public override void Reload()
        {
            if (IsTextoBuscaInvalido())
            {
                CarregarEPopularTarefas();
                return;
            }

            BuscarPorTexto();
        }

        /// <summary>
        /// Queries again for the new period, updates the description, then applies the current
        /// search text again so the list matches the search box; with empty text this just refills
        /// the full list.
        /// </summary>
        public void AtualizarFiltro(FiltroTarefaPeriodoDTO filtroPeriodo)
        {
            _filtroPeriodo = filtroPeriodo;
            CarregarEPopularTarefas();
            AtualizarDescricaoFiltroPeriodo();
            
            // The command was built without a canExecute delegate, so Xamarin.Forms reports it as
            // executable and the search always runs.
            if (BuscarPorTextoCommand.CanExecute(null))
                BuscarPorTextoCommand.Execute(null);
        }

        private void AtualizarDescricaoFiltroPeriodo()
        {
            // The description is whatever the DTO's ToString returns.
            DescricaoFiltroPeriodo = _filtroPeriodo.ToString();
        }
    }
}
