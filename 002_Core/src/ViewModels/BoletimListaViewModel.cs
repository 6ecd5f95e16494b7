/*
 * Lists the test results of one discipline in one stage for one enrolment and opens the detail
 * screen for a tapped result. Init stores the navigation parameters, turns them into ids, reads
 * the last sync date from configuration and then loads the list. All four values must be present
 * or the list stays empty. The static SnRecarregarDados flag is set by the detail screen after it
 * marks a result read, and OnAppearing consumes it to rebuild the list.
 */
using Core.DTOs;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class BoletimListaViewModel : BaseViewModel
    {
        public const string CD_TURMA_ETAPA = "cd_turma_etapa";
        public const string CD_DISCIPLINA = "cd_disciplina";
        public const string CD_PESSOA = "cd_pessoa";
        public const string CD_MATRICULA = "cd_matricula";

        /// <summary>
        /// Static so the detail screen can ask for a reload without holding a reference to this
        /// instance; it is reset after one reload.
        /// </summary>
        public static Boolean SnRecarregarDados { get; set; }

        private readonly INavigationRepository _navigation;
        private readonly IPessoaRepository _pessoa;
        private readonly IDisciplinaBoletimRepository _disciplinaBoletim;
        private readonly IConfiguracaoRepository _configuracao;

        private Int32? _cdTurmaEtapa;
        private Int32? _cdDisciplina;
        private Int32? _cdMatricula;
        private DateTimeOffset? _dtUltimaSincronizacao;
        private Dictionary<string, string> _parametros;
        private ObservableCollection<BoletimListaGrupoDTO> _boletimLista;
        private Command _selecionaItemCommand;

        public ObservableCollection<BoletimListaGrupoDTO> BoletimLista
        {
            get => _boletimLista;
            private set { if (Equals(_boletimLista, value)) { return; } _boletimLista = value; OnPropertyChanged(Helpers.MemberName.Of(() => BoletimLista)); }
        }

        public Command SelecionaItemCommand
        {
            get => _selecionaItemCommand;
            private set { if (Equals(_selecionaItemCommand, value)) { return; } _selecionaItemCommand = value; OnPropertyChanged(Helpers.MemberName.Of(() => SelecionaItemCommand)); }
        }

        public BoletimListaViewModel(INavigationRepository navigation, IPessoaRepository pessoa, IDisciplinaBoletimRepository disciplinaBoletim, IConfiguracaoRepository configuracao)
        {
            _navigation = navigation;
            _pessoa = pessoa;
            _disciplinaBoletim = disciplinaBoletim;
            _configuracao = configuracao;
            // The command and the collection are created in the constructor so bindings have
            // targets before Init runs.
            SelecionaItemCommand = new Command<ProvaDTO>(async (ProvaDTO prova) => { await SelecionaItem(prova); });
            BoletimLista = new ObservableCollection<BoletimListaGrupoDTO>();
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            _parametros = parametros;
            CarregarParametros();
            CarregarDados();
        }

        private void CarregarParametros()
        {
            if (_parametros.ContainsKey(CD_TURMA_ETAPA))
            {
                _cdTurmaEtapa = Convert.ToInt32(_parametros[CD_TURMA_ETAPA]);
            }

            if (_parametros.ContainsKey(CD_DISCIPLINA))
            {
                _cdDisciplina = Convert.ToInt32(_parametros[CD_DISCIPLINA]);
            }

            if (_parametros.ContainsKey(CD_MATRICULA))
            {
                _cdMatricula = Convert.ToInt32(_parametros[CD_MATRICULA]);
            }

            // Checked after cd_matricula, so a cd_pessoa key overrides any explicit enrolment with
            // the profile's selected one. The key's value itself is never read. A missing profile
            // or enrolment leaves the id null and blocks loading.
            if (_parametros.ContainsKey(CD_PESSOA))
            {
                _cdMatricula = _configuracao.Carregar()?.ObjPerfilSelecionado?.ObjMatriculaSelecionada?.CdMatricula;
            }

            _dtUltimaSincronizacao = _configuracao.Carregar()?.DtUltimaSincronizacao;
        }

        /// <summary>
        /// Appends to BoletimLista rather than replacing it, so any reload must clear it first, as
        /// OnAppearing does.
        /// </summary>
        private void CarregarDados()
        {
            if (!_cdTurmaEtapa.HasValue ||
                !_cdDisciplina.HasValue ||
                !_cdMatricula.HasValue ||
                !_dtUltimaSincronizacao.HasValue)
            {
                return;
            }

            var provaLista = _disciplinaBoletim.CarregarDetalhes(_cdMatricula.Value, _cdTurmaEtapa.Value, _cdDisciplina.Value, _dtUltimaSincronizacao.Value);
            foreach (var prova in provaLista)
            {
                BoletimLista.Add(prova);
            }
        }

        private async Task SelecionaItem(ProvaDTO prova)
        {
            var navigationParameters = new Dictionary<string, string>();
            // This key string equals BoletimDetalheViewModel.CD_MATRICULA, so together with
            // CD_PROVA the detail screen takes its load-by-matricula-and-prova path. The result's
            // description becomes the page title.
            navigationParameters.Add(CD_MATRICULA, prova.CdMatricula.ToString());
            navigationParameters.Add(BoletimDetalheViewModel.CD_PROVA, prova.CdProva.ToString());
            await _navigation.PushAsync<BoletimDetalheViewModel>(prova.DsProva, navigationParameters);
        }

        public override void OnAppearing()
        {
            if (SnRecarregarDados)
            {
                // Clears first because CarregarDados only appends. The flag is dropped afterwards
                // even if loading stops early for a missing id.
                BoletimLista.Clear();
                CarregarDados();
                SnRecarregarDados = false;
            }
        }
    }
}
