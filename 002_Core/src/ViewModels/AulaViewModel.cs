/*
 * Drives a screen that lists an enrollment's disciplines for one selected stage, with a stage
 * filter and navigation into each discipline's lessons. Init loads the configuration, the stage
 * list and the current stage. CarregarDados then settles on a stage, and CarregarDisciplinas fills
 * Disciplinas, but only once a last sync date is recorded. The static ids are shared with
 * AulaDetalheViewModel: it sets them after marking a lesson read, and OnAppearing here reloads
 * just that row and clears them. AguardarCarregamento raises IsBusy, and the CarregarDados path
 * lowers it on every exit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Core.DTOs;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class AulaViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by AulaDetalheViewModel.MarcarLido and static so the values carry over between view
        /// model instances. OnAppearing acts only when both are non-null.
        /// </summary>
        public static int? IdDisciplinaAtualizar = null;
        public static int? IdTurmaEtapaAtualizar = null;

        private readonly INavigationRepository _navigation;
        private readonly IDisciplinaAulaRepository _disciplinaAula;
        private readonly IEtapaRepository _etapa;
        private readonly IConfiguracaoRepository _configuracao;

        /// <summary>
        /// Cached by Init. CarregarDisciplinas and OnAppearing read the last sync date and the
        /// selected enrollment from it.
        /// </summary>
        private ConfiguracaoModel _configuracaoModel;
        /// <summary>
        /// These are the full stage models behind the Etapas dictionary, used to map a chosen stage
        /// number back to its EtapaModel.
        /// </summary>
        private IList<EtapaModel> _etapas;
        private EtapaModel _etapaAtual;
        private Command itemSelecionadoCommand;
        private Command selecionaItemFiltroCommand;
        private ObservableCollection<DisciplinaAulaDTO> disciplinas;
        /// <summary>
        /// Its keys are compared against NrEtapa, both in the fallback of CarregarDados and in the
        /// filter.
        /// </summary>
        private Dictionary<int, string> etapas;
        /// <summary>
        /// This is the stage number shown as selected in the filter.
        /// </summary>
        private int? etapaAtual;

        public Command ItemSelecionadoCommand
        {
            get => itemSelecionadoCommand;
            private set
            {
                if (Equals(itemSelecionadoCommand, value))
                {
                    return;
                }

                itemSelecionadoCommand = value;
                OnPropertyChanged();
            }
        }

        public Command SelecionaItemFiltroCommand
        {
            get => selecionaItemFiltroCommand;
            private set
            {
                if (Equals(selecionaItemFiltroCommand, value))
                {
                    return;
                }

                selecionaItemFiltroCommand = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<DisciplinaAulaDTO> Disciplinas
        {
            get => disciplinas;
            set
            {
                if (Equals(Disciplinas, value))
                {
                    return;
                }

                disciplinas = value;
                OnPropertyChanged();
            }
        }

        public Dictionary<int, string> Etapas
        {
            get => etapas;
            set
            {
                if (Equals(Etapas, value))
                {
                    return;
                }

                etapas = value;
                OnPropertyChanged();
            }
        }

        public int? EtapaAtual
        {
            get => etapaAtual;
            private set
            {
                if (Equals(EtapaAtual, value))
                {
                    return;
                }

                etapaAtual = value;
                OnPropertyChanged();
            }
        }

        public AulaViewModel(INavigationRepository navigation, IEtapaRepository etapa, IDisciplinaAulaRepository disciplinaAula, IConfiguracaoRepository configuracao)
        {
            _navigation = navigation;
            _etapa = etapa;
            _disciplinaAula = disciplinaAula;
            _configuracao = configuracao;

            ItemSelecionadoCommand = new Command<DisciplinaAulaDTO>(async (obj) => await ItemSelecionado(obj));
            // The filter passes the chosen stage number, which SelecionaItemFiltro matches against
            // NrEtapa.
            SelecionaItemFiltroCommand = new Command<int>(item => SelecionaItemFiltro(item));
            Disciplinas = new ObservableCollection<DisciplinaAulaDTO>();
        }

        public override void Init()
        {
            _configuracaoModel = _configuracao.Carregar();
            _etapas = _etapa.CarregarEtapas(_configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula);
            Etapas = _etapas.ToUIComponent();
            
            _etapaAtual = _etapa.CarregarEtapaAtual(_configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula);
            EtapaAtual = _etapaAtual?.NrEtapa;
            // On Android, Init stops after loading stages. Disciplines then stay empty until
            // Reload or a filter selection loads them.
            if (Device.RuntimePlatform == Device.Android)
            {
                return;
            }
            CarregarDados();
        }
        
        public override void Reload()
        {
            CarregarDados();
        }

        private void CarregarDados()
        {
            // With no stages there is nothing to show, so only the busy flag is cleared.
            if (Etapas.Count == 0)
            {
                IsBusy = false;
                return;
            }
            
            // Without a current stage from the repository, this falls back to whichever entry
            // Etapas yields first. For example, if that entry has key 1, the model with NrEtapa 1
            // is taken and shown as selected.
            if (_etapaAtual == null)
            {
                var nrEtapa = Etapas.First().Key;
                _etapaAtual = _etapas.Where(te => te.NrEtapa == nrEtapa).FirstOrDefault();
                if (_etapaAtual == null)
                {
                    IsBusy = false;
                    return;
                }
                EtapaAtual = _etapaAtual?.NrEtapa;
            }
            
            CarregarDisciplinas(_etapaAtual);
        }
        
        private void CarregarDisciplinas(EtapaModel etapaModel)
        {
            // Nothing loads until at least one sync has happened; the busy indicator that
            // AguardarCarregamento set is cleared either way.
            var dtUltimaSincronizacao = _configuracaoModel?.DtUltimaSincronizacao;
            if (dtUltimaSincronizacao == null)
            {
                IsBusy = false;
                return;
            }

            // The old instance is emptied, then a new collection replaces it, which raises
            // PropertyChanged for Disciplinas.
            if (Disciplinas.Count > 0)
            {
                Disciplinas.Clear();
            }
            
            // The query combines the selected enrollment, its class, the chosen stage number and
            // the last sync date.
            var disciplinas = _disciplinaAula.CarregarDisciplinas(_configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula, etapaModel.NrEtapa, _configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.ObjTurma.CdTurma, dtUltimaSincronizacao.Value);
            Disciplinas = new ObservableCollection<DisciplinaAulaDTO>(disciplinas);
            IsBusy = false;
        }

        /// <summary>
        /// Passes the three codes that AulaListaViewModel.Init requires. Without any one of them,
        /// that list stays empty. DsDisciplina goes to PushAsync with them.
        /// </summary>
        private async Task ItemSelecionado(DisciplinaAulaDTO disciplinaAulaDTO)
        {
            var parametros = new Dictionary<string, string>();
            parametros.Add(AulaListaViewModel.CD_TURMA_ETAPA, disciplinaAulaDTO.CdTurmaEtapa.ToString());
            parametros.Add(AulaListaViewModel.CD_DISCIPLINA, disciplinaAulaDTO.CdDisciplina.ToString());
            parametros.Add(AulaListaViewModel.CD_MATRICULA, disciplinaAulaDTO.CdMatricula.ToString());
            await _navigation.PushAsync<AulaListaViewModel>(disciplinaAulaDTO.DsDisciplina, parametros);
        }

        /// <summary>
        /// If no stage matches, _etapaAtual becomes null and the list is not reloaded.
        /// </summary>
        private void SelecionaItemFiltro(int item)
        {
            _etapaAtual =  _etapas.Where(te => te.NrEtapa == item).FirstOrDefault();
            if (_etapaAtual == null)
            {
                return;
            }
            EtapaAtual = _etapaAtual.NrEtapa;
            CarregarDisciplinas(_etapaAtual);
        }

        public override void OnAppearing()
        {
            // Refreshes only the discipline whose lesson was just marked read. Any early return
            // below leaves both static ids set, so the next appearance tries again.
            if (IdDisciplinaAtualizar != null && IdTurmaEtapaAtualizar != null)
            {
                var dtUltimaSincronizacao = _configuracaoModel?.DtUltimaSincronizacao;
                if (dtUltimaSincronizacao == null)
                {
                    return;
                }

                if (_etapaAtual == null)
                {
                    return;
                }
                
                var disciplina = _disciplinaAula.CarregarDisciplinaPorId(_configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula, IdTurmaEtapaAtualizar.Value, IdDisciplinaAtualizar.Value, dtUltimaSincronizacao.Value);
                if (disciplina == null)
                {
                    return;
                }

                // Pairs each row with its position and keeps the first row matching both the
                // discipline and class-stage codes. DefaultIfEmpty(-1) yields -1 when none match;
                // for example, a match in the third row gives index 2.
                int index = Disciplinas.Select((v, i) => new { Value = v, Index = i })
                    .Where(d => d.Value.CdDisciplina == disciplina.CdDisciplina)
                    .Where(d => d.Value.CdTurmaEtapa == disciplina.CdTurmaEtapa)
                    .Select(d => d.Index).DefaultIfEmpty(-1).First();

                if (index < 0)
                {
                    return;
                }

                if (Disciplinas.ElementAtOrDefault(index) == null)
                {
                    return;
                }

                // Assigning by index on the ObservableCollection replaces the row in place and
                // raises a Replace change for the bound list.
                Disciplinas[index] = disciplina;
                // The ids are cleared only after a successful replacement.
                IdDisciplinaAtualizar = null;
                IdTurmaEtapaAtualizar = null;
            }
        }

        /// <summary>
        /// Public hook that shows the busy indicator before loading; CarregarDados and
        /// CarregarDisciplinas clear it.
        /// </summary>
        public void AguardarCarregamento()
        {
            IsBusy = true;
        }
    }
}
