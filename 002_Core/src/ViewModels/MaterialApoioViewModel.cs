/*
 * Shows the DisciplinaMaterialApoioDTO entries for the selected profile's matricula and turma, and
 * opens MaterialApoioListaViewModel for a tapped entry. Init and Reload both fill Disciplinas
 * through CarregarDados. CarregarDados reads the saved configuration and stops without changes
 * when the configuration or its selected profile is missing. OnAppearing later swaps a single
 * entry in place when both static ids are set. It reuses the matricula from the configuration that
 * CarregarDados stored, so a load must have run first.
 */
using Core.Constants;
using Core.DTOs;
using Core.Exceptions;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace Core.ViewModels
{
    public class MaterialApoioViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;
        private readonly IDisciplinaMaterialApoioRepository _disciplinaMaterialApoio;
        private readonly IConfiguracaoRepository _configuracao;
        private ConfiguracaoModel _configuracaoModel;

        /// <summary>
        /// Static, so these values outlive any instance and are shared by all of them. OnAppearing
        /// acts only when both have values and clears them only after a successful replacement, so
        /// a failed lookup leaves them set for the next appearance.
        /// </summary>
        public static int? IdDisciplinaAtualizar;
        public static int? IdTurmaAtualizar;

        private ObservableCollection<DisciplinaMaterialApoioDTO> disciplinas;
        public ObservableCollection<DisciplinaMaterialApoioDTO> Disciplinas
        {
            get => disciplinas;
            set
            {
                if (Equals(Disciplinas, value))
                    return;

                disciplinas = value;
                OnPropertyChanged(() => Disciplinas);
            }
        }

        private Command itemSelecionadoCommand;
        public Command ItemSelecionadoCommand
        {
            get => itemSelecionadoCommand;
            private set
            {
                if (Equals(itemSelecionadoCommand, value))
                    return;

                itemSelecionadoCommand = value;
                OnPropertyChanged(() => ItemSelecionadoCommand);
            }
        }

        public MaterialApoioViewModel(INavigationRepository navigation, IDisciplinaMaterialApoioRepository disciplinaMaterialApoio, IConfiguracaoRepository configuracao)
        {
            _navigation = navigation;
            _disciplinaMaterialApoio = disciplinaMaterialApoio;
            _configuracao = configuracao;

            Disciplinas = new ObservableCollection<DisciplinaMaterialApoioDTO>();

            // Created once, so bindings keep the same instance; the tapped DTO arrives as the
            // command parameter.
            ItemSelecionadoCommand = new Command<DisciplinaMaterialApoioDTO>(async obj => await ItemSelecionado(obj));
        }

        public override void Init()
        {
            CarregarDados();
        }

        public override void Reload()
        {
            // Clearing first stops a reload from adding duplicates, because CarregarDados only
            // appends.
            Disciplinas.Clear();
            CarregarDados();
        }

        private void CarregarDados()
        {
            _configuracaoModel = _configuracao.Carregar();
            if (_configuracaoModel is null)
                return;

            if (_configuracaoModel.ObjPerfilSelecionado is null)
                return;

            // Loads by the CdMatricula and CdTurma of the selected matricula, then appends each
            // result to Disciplinas.
            var disciplinasDoAluno = _disciplinaMaterialApoio.CarregarDisciplinas(_configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula, _configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.ObjTurma.CdTurma);
            foreach (var d in disciplinasDoAluno)
                Disciplinas.Add(d);
        }

        private async Task ItemSelecionado(DisciplinaMaterialApoioDTO disciplinaMaterialApoioDTO)
        {
            // The three codes travel as strings under these keys, and DsDisciplina is passed as
            // the first argument of PushAsync.
            var param = new System.Collections.Generic.Dictionary<string, string>();
            param.Add("cd_disciplina", disciplinaMaterialApoioDTO.CdDisciplina.ToString());
            param.Add("cd_matricula", disciplinaMaterialApoioDTO.CdMatricula.ToString());
            param.Add("cd_turma", disciplinaMaterialApoioDTO.CdTurma.ToString());

            await _navigation.PushAsync<MaterialApoioListaViewModel>(disciplinaMaterialApoioDTO.DsDisciplina, param);
        }

        public override void OnAppearing()
        {
            if (IdDisciplinaAtualizar.HasValue && IdTurmaAtualizar.HasValue)
            {
                var disciplina = _disciplinaMaterialApoio.CarregarDisciplinaPorId(_configuracaoModel.ObjPerfilSelecionado.ObjMatriculaSelecionada.CdMatricula, IdTurmaAtualizar.Value, IdDisciplinaAtualizar.Value);
                if (disciplina is null)
                    return;

                // Finds the position of the first entry whose CdDisciplina and CdTurma both match
                // the reloaded one. For example, with entries (10,1), (12,1) and (12,2) and a
                // match on 12 and 2, the result is 2. With no match, DefaultIfEmpty yields -1,
                // which ends the method.
                var indexOfdisciplina = Disciplinas.Select((v, i) => new { Value = v, Index = i }).Where(d => d.Value.CdDisciplina == disciplina.CdDisciplina).Where(d => d.Value.CdTurma == disciplina.CdTurma).Select(d => d.Index).DefaultIfEmpty(-1).FirstOrDefault();
                if (indexOfdisciplina < 0)
                    return;

                var disciplinaModificar = Disciplinas.ElementAtOrDefault(indexOfdisciplina);
                if (disciplinaModificar is null)
                    return;

                // Assigning by index raises a replace notification on the ObservableCollection, so
                // only that row changes and the rest are not reloaded.
                Disciplinas[indexOfdisciplina] = disciplina;

                IdDisciplinaAtualizar = null;
                IdTurmaAtualizar = null;
            }
        }
    }
}
