/*
 * Validates one institutional evaluation before exposing its DsLink through Link, then marks it
 * read. Init starts InitTask without awaiting it and keeps the task in _initTask. InitTask parses
 * codes from navigation parameters, resolves the person and loads the evaluation. It rejects one
 * with status 2, or one outside its DtInicio to DtFim window as judged by the server clock from
 * IApiService. Each rejection shows a message through MostrarMensagemErro and pops the page; only
 * an evaluation that passes every check sets Link.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Interfaces;
using Core.Models;

namespace Core.ViewModels
{
    public class AvaliacaoInstitucionalDetalheViewModel : BaseViewModel
    {
        /// <summary>
        /// Keeps a reference to the load started by Init.
        /// </summary>
        private Task _initTask;
        
        private string link;

        private readonly INavigationRepository _navigation;
        private readonly IMessageRepository _message;
        private readonly IApiService _api;
        private readonly IAvaliacaoInstitucionalRepository _avaliacaoInstitucional;
        private readonly ITurmaEtapaRepository _turmaEtapa;
        private readonly IDisciplinaRepository _disciplina;
        private readonly IPessoaRepository _pessoa;
        private readonly IConfiguracaoRepository _configuracao;

        /// <summary>
        /// These are the parameter keys; AvaliacaoInstitucionalViewModel sends every one except
        /// CD_PESSOA.
        /// </summary>
        public const string CD_AVALIACAO = "cd_avaliacao";
        public const string CD_TURMA = "cd_turma";
        public const string CD_TURMA_ETAPA = "cd_turma_etapa";
        public const string CD_DISCIPLINA = "cd_disciplina";
        public const string CD_PESSOA = "cd_pessoa";
        
        public string Link
        {
            get => link;
            set
            {
                // Ordinal comparison, so only an exactly equal string skips the notification.
                if (string.Equals(link, value, StringComparison.Ordinal))
                {
                    return;
                }

                link = value;
                OnPropertyChanged();
            }
        }

        public AvaliacaoInstitucionalDetalheViewModel(INavigationRepository navigation, IMessageRepository message, IAvaliacaoInstitucionalRepository avaliacaoInstitucional, 
            ITurmaEtapaRepository turmaEtapa, IDisciplinaRepository disciplina, IPessoaRepository pessoa, IConfiguracaoRepository configuracao, IApiService api)
        {
            _navigation = navigation;
            _message = message;
            _avaliacaoInstitucional = avaliacaoInstitucional;
            _turmaEtapa = turmaEtapa;
            _disciplina = disciplina;
            _pessoa = pessoa;
            _configuracao = configuracao;
            _api = api;
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            _initTask = InitTask(parametros);
        }

        public async Task InitTask(Dictionary<string, string> parametros)
        {
            // The busy flag stays on through both delays and is lowered only when the evaluation
            // passes every check.
            IsBusy = true;
            await Task.Delay(1000);
            AvaliacaoInstitucionalModel avaliacaoInstitucionalModel = null;
            PessoaModel pessoaModel = null;

            int? cdAvaliacao = null;
            int? cdTurma = null;
            int? cdTurmaEtapa = null;
            int? cdDisciplina = null;

            // Each code is optional here, but a key that is present must hold an integer string,
            // or Convert.ToInt32 throws.
            if (parametros.ContainsKey(CD_TURMA))
            {
                cdTurma = System.Convert.ToInt32(parametros[CD_TURMA]);
                if (cdTurma == null)
                {
                    await MostrarMensagemErro();
                    await _navigation.PopAsync();
                    return;
                }
            }
            
            if (parametros.ContainsKey(CD_TURMA_ETAPA))
            {
                cdTurmaEtapa = System.Convert.ToInt32(parametros[CD_TURMA_ETAPA]);
                if (cdTurmaEtapa == null)
                {
                    await MostrarMensagemErro();
                    await _navigation.PopAsync();
                    return;
                }
            }
            
            if (parametros.ContainsKey(CD_DISCIPLINA))
            {
                cdDisciplina = System.Convert.ToInt32(parametros[CD_DISCIPLINA]);
                if (cdDisciplina == null)
                {
                    await MostrarMensagemErro();
                    await _navigation.PopAsync();
                    return;
                }
            }

            if (parametros.ContainsKey(CD_PESSOA))
            {
                int? cdPessoa = System.Convert.ToInt32(parametros[CD_PESSOA]);
                if (cdPessoa == null)
                {
                    await MostrarMensagemErro();
                    await _navigation.PopAsync();
                    return;
                }
                pessoaModel = _pessoa.CarregaPorId(cdPessoa.Value);
                if (pessoaModel == null)
                {
                    await MostrarMensagemErro();
                    await _navigation.PopAsync();
                    return;
                }
            }

            // Without a cd_pessoa parameter, the person of the selected profile in the stored
            // configuration is used.
            pessoaModel ??= _configuracao.Carregar().ObjPerfilSelecionado.ObjPessoa;

            // The evaluation is looked up only when cd_avaliacao is present; otherwise the model
            // stays null and the check below rejects the page. The lookup reads the class,
            // class-stage and discipline codes through .Value, so those keys must come with it.
            if (parametros.ContainsKey(CD_AVALIACAO))
            {
                cdAvaliacao = Convert.ToInt32(parametros[CD_AVALIACAO]);
                if (cdAvaliacao == null)
                {
                    await MostrarMensagemErro();
                    await _navigation.PopAsync();
                    return;
                }

                avaliacaoInstitucionalModel = _avaliacaoInstitucional.CarregarPorId(pessoaModel, cdTurma.Value, cdTurmaEtapa.Value, cdDisciplina.Value, cdAvaliacao.Value);
            }

            if (avaliacaoInstitucionalModel == null)
            {
                await MostrarMensagemErro();
                await _navigation.PopAsync();
                return;
            }

            // Status 2 is treated as already answered, as the message says; a null status passes.
            if (avaliacaoInstitucionalModel.NrStatus != null)
            {
                if(avaliacaoInstitucionalModel.NrStatus.Value == 2)
                {
                    await MostrarMensagemErro("A avaliação já foi respondida", "Não é possível responder a avaliação novamente.");
                    await _navigation.PopAsync();
                    return;
                }
            }
            
            // The deadline is checked against server time, not the device clock. A null result
            // aborts with a retry message.
            var dataHoraServidor = await _api.CarregarDataHoraServidor();
            if (dataHoraServidor == null)
            {
                await MostrarMensagemErro(null, "Não foi possível validar o prazo para responder a avaliação. Aguarde alguns instantes e tente novamente.");
                await _navigation.PopAsync();
                return;
            }

            // Both bounds are inclusive. With DtInicio 08:00 and DtFim 18:00, a server time of
            // 18:00 passes and 18:01 is rejected.
            if (avaliacaoInstitucionalModel.DtInicio > dataHoraServidor)
            {
                await MostrarMensagemErro("Impossível responder a avaliação", "A avaliação está fora do prazo para responder.");
                await _navigation.PopAsync();
                return;
            }
            
            if (avaliacaoInstitucionalModel.DtFim < dataHoraServidor)
            {
                await MostrarMensagemErro("Impossível responder a avaliação", "A avaliação está fora do prazo para responder.");
                await _navigation.PopAsync();
                return;
            }
            
            Link = avaliacaoInstitucionalModel.DsLink;
            // Link is set before the two-second wait, so the bound view receives it while the busy
            // flag is still raised.
            await Task.Delay(2000);
            IsBusy = false;

            // Marking as read happens only after Link is set, and only for an evaluation not yet
            // read.
            if (!avaliacaoInstitucionalModel.SnLido)
            {
                _avaliacaoInstitucional.MarcarLido(pessoaModel, cdTurma.Value, cdTurmaEtapa.Value, cdDisciplina.Value, cdAvaliacao.Value);
            }
        }

        /// <summary>
        /// Each null argument falls back to its own default independently. Passing only a message
        /// therefore keeps the generic title, as in the server-time failure.
        /// </summary>
        private async Task MostrarMensagemErro(string titulo = null, string mensagem = null)
        {
            titulo ??= "Ops, algo está errado";
            mensagem ??= "Não foi possível carregar a avaliação";
            await _message.Mensagem(titulo, mensagem, "Ok");
        }
    }
}
