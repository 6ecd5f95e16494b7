/*
 * Drives the report card screen: the enrolment's stages fill a filter, and the disciplines of the
 * chosen stage fill a list. Init reads the configuration and the stages. CarregarDados resolves
 * which stage to show, and CarregarDisciplinas queries the repository with the selected enrolment,
 * class and last sync date. AguardarCarregamento sets IsBusy, and each return path through
 * CarregarDados clears it. Tapping a discipline opens its result list, and OnAppearing patches the
 * single discipline row that the detail screen marked for refresh through the static ids.
 */
using Core.DTOs;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class BoletimViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by the detail screen when a result is marked read, then read and cleared by
        /// OnAppearing; they are static so they can be shared across screen instances.
        /// </summary>
        public static int? IdDisciplinaAtualizar;
        public static int? IdTurmaEtapaAtualizar;

        private readonly INavigationRepository _navigation;
        private readonly IEtapaRepository _etapa;
        private readonly IDisciplinaBoletimRepository _disciplinaBoletim;
        private readonly IConfiguracaoRepository _configuracao;

        private ConfiguracaoModel _configuracaoModel;
        private IList<EtapaModel> _etapas;
        private EtapaModel _etapaAtual;
        private Command _itemSelecionadoCommand;
        private Command _selecionaItemFiltroCommand;
        private ObservableCollection<DisciplinaBoletimDTO> _disciplinas;
        private Dictionary<int, string> _etapaList;
        private int? _etapaSelecionada;

        public Command ItemSelecionadoCommand
        {
            get => _itemSelecionadoCommand;
            private set { if (Equals(_itemSelecionadoCommand, value)) { return; } _itemSelecionadoCommand = value; OnPropertyChanged(Helpers.MemberName.Of(() => ItemSelecionadoCommand)); }
        }

        public Command SelecionaItemFiltroCommand
        {
            get => _selecionaItemFiltroCommand;
            private set { if (Equals(_selecionaItemFiltroCommand, value)) { return; } _selecionaItemFiltroCommand = value; OnPropertyChanged(Helpers.MemberName.Of(() => SelecionaItemFiltroCommand)); }
        }

        public ObservableCollection<DisciplinaBoletimDTO> Disciplinas
        {
            get => _disciplinas;
            set { if (Equals(_disciplinas, value)) { return; } _disciplinas = value; OnPropertyChanged(Helpers.MemberName.Of(() => Disciplinas)); }
        }

        public Dictionary<int, string> Etapas
        {
            get => _etapaList;
            set { if (Equals(_etapaList, value)) { return; } _etapaList = value; OnPropertyChanged(Helpers.MemberName.Of(() => Etapas)); }
        }

        public int? EtapaAtual
        {
            get => _etapaSelecionada;
            private set { if (Equals(_etapaSelecionada, value)) { return; } _etapaSelecionada = value; OnPropertyChanged(Helpers.MemberName.Of(() => EtapaAtual)); }
        }

        public BoletimViewModel(INavigationRepository navigation, IEtapaRepository etapa, IDisciplinaBoletimRepository disciplinaBoletim, IConfiguracaoRepository configuracao)
        {
            _navigation = navigation;
            _etapa = etapa;
            _disciplinaBoletim = disciplinaBoletim;
            _configuracao = configuracao;
            ItemSelecionadoCommand = new Command<DisciplinaBoletimDTO>(async (DisciplinaBoletimDTO obj) => { await ItemSelecionado(obj); });
            SelecionaItemFiltroCommand = new Command<Int32>((Int32 item) => { SelecionaItemFiltro(item); });
            Disciplinas = new ObservableCollection<DisciplinaBoletimDTO>();
        }

        public override void Init()
        {
            _configuracaoModel = _configuracao.Carregar();
            // Expects a selected profile with a selected enrolment in the configuration; a null
            // anywhere in that chain throws here.
            _etapas = _etapa.CarregarEtapas(_configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula);
            Etapas = _etapas.ToUIComponent();
            _etapaAtual = _etapa.CarregarEtapaAtual(_configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula);
            EtapaAtual = _etapaAtual?.NrEtapa;
            // On Android the method stops after filling the stage filter; the discipline list then
            // comes from Reload, which calls CarregarDados.
            if (Device.RuntimePlatform == "Android")
            {
                return;
            }

            CarregarDados();
        }

        public override void Reload()
            => CarregarDados();

        private void CarregarDados()
        {
            // With no stages there is nothing to pick, so only the busy state is cleared.
            if (Etapas.Count == 0)
            {
                IsBusy = false;
                return;
            }

            // Without a current stage, the first key of the stage dictionary is taken and matched
            // to a stage by NrEtapa. For example, keys 1, 2, 3 select the stage whose NrEtapa is
            // 1. If nothing matches, the busy state is cleared and nothing loads.
            if (_etapaAtual == null)
            {
                var etapaKey = Etapas.First().Key;
                _etapaAtual = _etapas.Where(te => te.NrEtapa == etapaKey).FirstOrDefault();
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
            // Without a sync date nothing can be queried, so the current list is left as it is.
            var dtUltimaSincronizacao = _configuracaoModel?.DtUltimaSincronizacao;
            if (!dtUltimaSincronizacao.HasValue)
            {
                IsBusy = false;
                return;
            }

            if (Disciplinas.Count > 0)
            {
                Disciplinas.Clear();
            }

            var disciplinaLista = _disciplinaBoletim.CarregarDisciplinas(
                _configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula,
                etapaModel.NrEtapa,
                _configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.ObjTurma.CdTurma,
                dtUltimaSincronizacao.Value);

            // The bound collection is replaced with a new one holding the repository results,
            // which raises one property change for Disciplinas.
            Disciplinas = new ObservableCollection<DisciplinaBoletimDTO>(disciplinaLista);
            // Clears the busy state set by AguardarCarregamento, as each early return above does.
            IsBusy = false;
        }

        /// <summary>
        /// Passes the three ids BoletimListaViewModel needs; that screen reads the last sync date
        /// from configuration itself.
        /// </summary>
        private async Task ItemSelecionado(DisciplinaBoletimDTO disciplinaBoletimDTO)
        {
            var navigationParameters = new Dictionary<string, string>();
            navigationParameters.Add(BoletimListaViewModel.CD_TURMA_ETAPA, disciplinaBoletimDTO.CdTurmaEtapa.ToString());
            navigationParameters.Add(BoletimListaViewModel.CD_DISCIPLINA, disciplinaBoletimDTO.CdDisciplina.ToString());
            navigationParameters.Add(BoletimListaViewModel.CD_MATRICULA, _configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula.ToString());

            await _navigation.PushAsync<BoletimListaViewModel>(disciplinaBoletimDTO.DsDisciplina, navigationParameters);
        }

        /// <summary>
        /// Called from the stage filter with a stage number. If no stage has that number,
        /// _etapaAtual is left null and the current discipline list stays. Otherwise the filter
        /// value and the list follow the new stage.
        /// </summary>
        private void SelecionaItemFiltro(Int32 item)
        {
            _etapaAtual = _etapas.Where(te => te.NrEtapa == item).FirstOrDefault();
            if (_etapaAtual == null)
            {
                return;
            }

            EtapaAtual = _etapaAtual.NrEtapa;
            CarregarDisciplinas(_etapaAtual);
        }

        public override void OnAppearing()
        {
            // Both ids must be set. They are cleared only after a successful replacement, so any
            // early return below leaves them pending for the next appearance.
            if (IdDisciplinaAtualizar.HasValue && IdTurmaEtapaAtualizar.HasValue)
            {
                var dtUltimaSincronizacao = _configuracaoModel?.DtUltimaSincronizacao;
                if (!dtUltimaSincronizacao.HasValue)
                {
                    return;
                }

                if (_etapaAtual == null)
                {
                    return;
                }

                var disciplinaAtualizada = _disciplinaBoletim.CarregarDisciplinaPorId(
                    _configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula,
                    IdTurmaEtapaAtualizar.Value,
                    IdDisciplinaAtualizar.Value,
                    dtUltimaSincronizacao.Value);

                if (disciplinaAtualizada == null)
                {
                    return;
                }

                // Finds the position of the row with the same discipline and stage ids, and
                // DefaultIfEmpty turns no match into -1. For example, a match in the third row
                // yields 2, and an empty list yields -1.
                var itemIndex = Disciplinas
                    .Select((v, i) => new { Value = v, Index = i })
                    .Where(d => d.Value.CdDisciplina == disciplinaAtualizada.CdDisciplina)
                    .Where(d => d.Value.CdTurmaEtapa == disciplinaAtualizada.CdTurmaEtapa)
                    .Select(d => d.Index)
                    .DefaultIfEmpty(-1)
                    .FirstOrDefault();

                if (itemIndex < 0)
                {
                    return;
                }

                if (Disciplinas.ElementAtOrDefault(itemIndex) == null)
                {
                    return;
                }

                // Assigning through the indexer replaces just that row, so the view updates one
                // item instead of rebuilding the list.
                Disciplinas[itemIndex] = disciplinaAtualizada;
                IdDisciplinaAtualizar = null;
                IdTurmaEtapaAtualizar = null;
            }
        }

        /// <summary>
        /// Marks the screen busy; CarregarDados clears IsBusy on each of its exits.
        /// </summary>
        public void AguardarCarregamento()
            => IsBusy = true;
    }
}
