/*
 * Lists the institutional evaluations of the person in the selected profile and opens one for
 * answering. CarregarDados reloads the configuration on each call, asks the repository for that
 * person's evaluations and appends them to Avaliacoes. SelecionaItemCommand pushes
 * AvaliacaoInstitucionalDetalheViewModel with the codes its InitTask validates.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Core.Interfaces;
using Core.Models;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class AvaliacaoInstitucionalViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;
        private readonly IAvaliacaoInstitucionalRepository _avaliacaoInstitucional;
        private readonly IConfiguracaoRepository _configuracao;

        /// <summary>
        /// Refreshed by every CarregarDados call, so a different selected profile is picked up on
        /// Reload.
        /// </summary>
        private ConfiguracaoModel _configuracaoModel;
        
        private ObservableCollection<AvaliacaoInstitucionalModel> avaliacoes;
        private Command selecionaItemCommand;

        public ObservableCollection<AvaliacaoInstitucionalModel> Avaliacoes
        {
            get => avaliacoes;
            set
            {
                if (Equals(Avaliacoes, value))
                {
                    return;
                }

                avaliacoes = value;
                OnPropertyChanged();
            }
        }


        public Command SelecionaItemCommand
        {
            get => selecionaItemCommand;
            private set
            {
                if (Equals(selecionaItemCommand, value))
                {
                    return;
                }

                selecionaItemCommand = value;
                OnPropertyChanged();
            }
        }

        public AvaliacaoInstitucionalViewModel(INavigationRepository navigation, IAvaliacaoInstitucionalRepository avaliacaoInstitucional, IConfiguracaoRepository configuracao)
        {
            _navigation = navigation;
            _avaliacaoInstitucional = avaliacaoInstitucional;
            _configuracao = configuracao;

            // The tapped evaluation arrives as the command parameter. Avaliacoes is created here
            // so bindings have a collection before Init.
            SelecionaItemCommand = new Command<AvaliacaoInstitucionalModel>(async avaliacaoInstitucionalModel => await SelecionaItem(avaliacaoInstitucionalModel));
            Avaliacoes = new ObservableCollection<AvaliacaoInstitucionalModel>();
        }

        public override void Init()
        {
            CarregarDados();
        }

        public override void Reload()
        {
            // CarregarDados only appends, so the list is emptied first to avoid showing each
            // evaluation twice.
            Avaliacoes.Clear();
            CarregarDados();
        }

        public void CarregarDados()
        {
            _configuracaoModel = _configuracao.Carregar();
            var pessoa = _configuracaoModel.ObjPerfilSelecionado.ObjPessoa;
            var avaliacoesPessoa = _avaliacaoInstitucional.CarregarDados(pessoa);
            // Items are added one by one into the existing collection, each raising its own change
            // notification.
            foreach (var item in avaliacoesPessoa)
            {
                Avaliacoes.Add(item);
            }
        }

        /// <summary>
        /// No cd_pessoa is sent, so the detail screen falls back to the selected profile's person,
        /// the same one used here to load the list. All four codes are sent because the detail
        /// lookup reads each of them through .Value.
        /// </summary>
        private async Task SelecionaItem(AvaliacaoInstitucionalModel avaliacaoInstitucionalModel)
        {
            var parametros = new Dictionary<string, string>();
            parametros.Add(AvaliacaoInstitucionalDetalheViewModel.CD_TURMA, avaliacaoInstitucionalModel.CdTurma.ToString());
            parametros.Add(AvaliacaoInstitucionalDetalheViewModel.CD_TURMA_ETAPA, avaliacaoInstitucionalModel.CdTurmaEtapa.ToString());
            parametros.Add(AvaliacaoInstitucionalDetalheViewModel.CD_DISCIPLINA, avaliacaoInstitucionalModel.CdDisciplina.ToString());
            parametros.Add(AvaliacaoInstitucionalDetalheViewModel.CD_AVALIACAO, avaliacaoInstitucionalModel.CdAvaliacao.ToString());
            
            await _navigation.PushAsync<AvaliacaoInstitucionalDetalheViewModel>(avaliacaoInstitucionalModel.DsAvaliacao, parametros);
        }
    }
}
