/*
 * Lists the person's matriculas grouped by AnoSemestre, newest first, and lets the user make one
 * the default. Init reads the saved configuration and builds the groups. SelecionaItem asks for
 * confirmation and stores the matricula loaded by CdMatricula on the selected profile. It then
 * closes the modal and calls SelecionaMatricula on MenuViewModel. VoltarCommand only closes the
 * modal.
 */
using Core.Constants;
using Core.DTOs;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace Core.ViewModels
{
    public class MatriculaViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;
        private readonly IMessageRepository _message;
        private readonly IMatriculaRepository _matricula;
        private readonly IConfiguracaoRepository _configuracao;

        private ConfiguracaoModel _configuracaoModel;

        private ObservableCollection<MatriculaListaGrupoDTO> matriculas;
        public ObservableCollection<MatriculaListaGrupoDTO> Matriculas
        {
            get => matriculas;
            private set
            {
                if (Equals(Matriculas, value))
                    return;

                matriculas = value;
                OnPropertyChanged(() => Matriculas);
            }
        }

        /// <summary>
        /// The getter builds a new Command on every read, so each binding access gets a distinct
        /// instance.
        /// </summary>
        public Command SelecionaItemCommand
        {
            get
            {
                return new Command<MatriculaDTO>(async matriculaDTO => await SelecionaItem(matriculaDTO));
            }
        }

        public Command VoltarCommand
        {
            get
            {
                return new Command(async () => await Voltar());
            }
        }

        public MatriculaViewModel(INavigationRepository navigation, IMessageRepository message, IMatriculaRepository matricula, IConfiguracaoRepository configuracao)
        {
            _navigation = navigation;
            _message = message;
            _matricula = matricula;
            _configuracao = configuracao;

            Matriculas = new ObservableCollection<MatriculaListaGrupoDTO>();
        }

        public override void Init()
        {
            // Init requires a saved configuration with a selected profile, because both are
            // dereferenced directly. Each call appends to Matriculas without clearing it.
            _configuracaoModel = _configuracao.Carregar();

            var pessoa = _configuracaoModel.ObjPerfilSelecionado.ObjPessoa;
            var matriculaSelecionada = _configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada;

            var dadosMatricula = _matricula.CarregarMatriculasPessoaDTO(pessoa, matriculaSelecionada).AgruparPorAnoSemestre();
            // Groups are added in descending AnoSemestre order, so the most recent period comes
            // first.
            foreach (var dadoMatricula in dadosMatricula.OrderByDescending(m => m.AnoSemestre))
                Matriculas.Add(dadoMatricula);
        }

        private async Task SelecionaItem(MatriculaDTO matriculaDTO)
        {
            // If the user declines the question (false), the method ends here and nothing is
            // saved.
            var respostaEscolha = await _message.MensagemPerguntaAsync($"Curso {matriculaDTO.DsCurso} selecionado", $"Para tornar esse curso padrão, clique em continuar.", "Continuar", "Voltar");
            if (!respostaEscolha)
                return;

            var matricula = _matricula.CarregarPorId(matriculaDTO.CdMatricula);
            if (matricula is null)
                return;

            // The matricula is saved before the modal closes, so the SelecionaMatricula callback
            // runs after the new default is stored.
            _configuracao.SalvarMatriculaPerfilSelecionado(matricula);

            await _navigation.PopModalAsync<MenuViewModel>(vm => vm.SelecionaMatricula());
        }

        private async Task Voltar()
        {
            await _navigation.PopModalAsync();
        }
    }
}
