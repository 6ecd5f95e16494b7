/*
 * Shows the lessons of one enrollment, class stage and discipline, grouped for display, and opens
 * the lesson detail when an item is tapped. Init reads the three codes from navigation parameters
 * and queries the lesson repository. It groups the result with AgruparPorDescricaoEtapa and adds
 * each group to Aulas. SelecionaItemCommand then pushes AulaDetalheViewModel with the keys that
 * view model's Init looks for.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Core.DTOs;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using Xamarin.Forms;
using Convert = System.Convert;

namespace Core.ViewModels
{
    public class AulaListaViewModel : BaseViewModel
    {
        /// <summary>
        /// These keys are filled by AulaViewModel.ItemSelecionado from the selected discipline row.
        /// </summary>
        public const string CD_TURMA_ETAPA = "cd_turma_etapa";
        public const string CD_DISCIPLINA = "cd_disciplina";
        public const string CD_MATRICULA = "cd_matricula";
        
        private readonly INavigationRepository _navigation;
        private readonly IPessoaRepository _pessoa;
        private readonly IAulaRepository _aula;

        private ObservableCollection<GrupoAulaDTO> aulas;
        private Command selecionaItemCommand;

        public ObservableCollection<GrupoAulaDTO> Aulas
        {
            get => aulas;
            set
            {
                if (Equals(Aulas, value))
                {
                    return;
                }

                aulas = value;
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

        public AulaListaViewModel(INavigationRepository navigation, IPessoaRepository pessoa, IAulaRepository aula)
        {
            _navigation = navigation;
            _pessoa = pessoa;
            _aula = aula;

            // Bound to item selection, with the tapped AulaModel passed as the command parameter.
            SelecionaItemCommand = new Command<AulaModel>(async aulaModel => await SelecionaItem(aulaModel));
            // Created up front so bindings see a collection before Init runs. Init appends to this
            // instance instead of replacing it.
            Aulas = new ObservableCollection<GrupoAulaDTO>();
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            int? cdTurmaEtapa = null;
            if (parametros.ContainsKey(CD_TURMA_ETAPA))
            {
                cdTurmaEtapa = Convert.ToInt32(parametros[CD_TURMA_ETAPA]);
            }
            
            int? cdDisciplina = null;
            if (parametros.ContainsKey(CD_DISCIPLINA))
            {
                cdDisciplina = Convert.ToInt32(parametros[CD_DISCIPLINA]);
            }
            
            int? cdMatricula = null;
            if (parametros.ContainsKey(CD_MATRICULA))
            {
                cdMatricula = Convert.ToInt32(parametros[CD_MATRICULA]);
            }

            // All three codes are required. If any key is missing the method returns and Aulas
            // stays empty.
            if (cdTurmaEtapa == null)
            {
                return;
            }

            if (cdDisciplina == null)
            {
                return;
            }
            
            if (cdMatricula == null)
            {
                return;
            }
            
            var aulas = _aula.CarregarAulas(cdMatricula.Value, cdTurmaEtapa.Value, cdDisciplina.Value);
            var grupos = aulas.AgruparPorDescricaoEtapa();

            // Each Add raises its own collection change, so the bound list receives the groups one
            // at a time.
            foreach (var grupo in grupos)
            {
                Aulas.Add(grupo);
            }
        }

        /// <summary>
        /// Sends the enrollment and lesson codes, which AulaDetalheViewModel.Init matches through
        /// its CD_MATRICULA and CD_AULA keys. The lesson's DsConteudo is passed to PushAsync along
        /// with them.
        /// </summary>
        private async Task SelecionaItem(AulaModel aulaModel)
        {
            var parametros = new Dictionary<string, string>();
            parametros.Add(CD_MATRICULA, aulaModel.CdMatricula.ToString());
            // This literal has the same value as AulaDetalheViewModel.CD_AULA.
            parametros.Add("cd_aula", aulaModel.CdAula.ToString());
            await _navigation.PushAsync<AulaDetalheViewModel>(aulaModel.DsConteudo, parametros);
        }
    }
}
