/*
 * Shows one task and marks it as read. Init passes the navigation parameters to TaskInit, which
 * parses four ids from them and loads the matching task from ITarefaRepository. If a task was
 * found and is not yet read, the same repository marks it read. Each step depends on the one
 * before: the load uses the ids AtribuirParametro has checked, and MarcarLido uses the loaded
 * Tarefa. Any failure is tracked and stops the steps that remain.
 */
using Core.Constants;
using Core.Exceptions;
using Core.Interfaces;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.ViewModels
{
    public class TarefaDetalheViewModel : BaseViewModel
    {
        /// <summary>
        /// Keys read from the navigation parameters; all four must be present.
        /// </summary>
        public const string CD_TAREFA = "cd_tarefa";
        public const string CD_TURMA = "cd_turma";
        public const string CD_DISCIPLINA = "cd_disciplina";
        public const string CD_PESSOA = "cd_pessoa";

        private readonly ITarefaRepository _tarefa;
        private readonly IMessageRepository _message;

        private Dictionary<string, string> _parametros;
        private int? _cdTarefa;
        private int? _cdTurma;
        private int? _cdDisciplina;
        private int? _cdPessoa;

        private Task _taskInit;

        private Core.Models.TarefaModel _tarefaModel;
        public Core.Models.TarefaModel Tarefa
        {
            get => _tarefaModel;
            private set
            {
                if (Equals(Tarefa, value))
                    return;

                _tarefaModel = value;
                OnPropertyChanged(nameof(Tarefa));
            }
        }

        #region Construtor
        public TarefaDetalheViewModel(
            ITarefaRepository tarefa,
            IMessageRepository message)
        {
            _tarefa = tarefa;
            _message = message;
        }
        #endregion

        #region Tasks - async/await

        #region TaskInit
        public override void Init(Dictionary<string, string> parametros)
        {
            _taskInit = TaskInit(parametros);
        }

        public async Task TaskInit(Dictionary<string, string> parametros)
        {
            _parametros = parametros;

            try
            {
                AtribuirParametro();
                CarregarEPopularTarefa();
                MarcarLido();
            }
            catch (Exception exception)
            {
                AnalyticsPlugin.Instance.TrackError(exception);
                await MostrarMensagemExcecao(exception);
            }
        }

        private void AtribuirParametro()
        {
            // Each value goes through Convert.ToInt32, so non-numeric text throws FormatException.
            // TaskInit tracks it but shows no message, because it is not a MobileException. An id
            // changes only when its key is present.
            if (_parametros.ContainsKey(CD_TAREFA))
                _cdTarefa = Convert.ToInt32(_parametros[CD_TAREFA]);

            if (_parametros.ContainsKey(CD_TURMA))
                _cdTurma = Convert.ToInt32(_parametros[CD_TURMA]);

            if (_parametros.ContainsKey(CD_DISCIPLINA))
                _cdDisciplina = Convert.ToInt32(_parametros[CD_DISCIPLINA]);

            if (_parametros.ContainsKey(CD_PESSOA))
                _cdPessoa = Convert.ToInt32(_parametros[CD_PESSOA]);

            // A missing key leaves its id null and raises a MobileException, whose message
            // TaskInit shows to the user.
            if (!_cdTarefa.HasValue || !_cdTurma.HasValue || !_cdDisciplina.HasValue || !_cdPessoa.HasValue)
                throw new MobileException(ExceptionConstant.ImpossivelCarregarInformacoesUsuarioLogado);
        }

        private void CarregarEPopularTarefa()
        {
            // .Value is safe here because AtribuirParametro has already thrown if any id were
            // missing. The argument order differs from the order in which the keys are read.
            Tarefa = _tarefa.CarregarPorIds(_cdTarefa.Value, _cdPessoa.Value, _cdDisciplina.Value, _cdTurma.Value);
        }

        private void MarcarLido()
        {
            // Nothing is marked when no task was found, or when SnLido shows it is already read.
            if (Tarefa == null)
                return;

            if (Tarefa.SnLido)
                return;

            _tarefa.MarcarLido(_cdTarefa.Value, _cdPessoa.Value, _cdDisciplina.Value, _cdTurma.Value);
        }
        #endregion

        #region TaskMessage
        private async Task MostrarMensagemExcecao(Exception exception)
        {
            if (exception is MobileException)
                await _message.Mensagem("Ops, algo está errado", exception.Message, "Ok, entendi");
        }
        #endregion

        #endregion
    }
}
