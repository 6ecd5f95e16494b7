/*
 * Lists a person's schedule for the class of the selected enrollment, grouped by day of week, and
 * opens a detail view for a chosen entry. CarregarDados reads the stored configuration and walks
 * from the selected profile to its enrollment's class and to the profile's person. It then loads
 * the schedules for that person and the class's semester and appends each group to Horarios.
 * Selecting an item builds the parameter dictionary that HorarioDetalheViewModel reads and pushes
 * that view, titled with the subject name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Core.DTOs;
using Core.Interfaces;
using Core.Models;
using Core.Extensions;

namespace Core.ViewModels
{
    public class HorarioViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;

        private readonly IHorarioRepository _horario;

        private readonly IConfiguracaoRepository _configuracao;

        private ObservableCollection<GrupoHorarioDTO> _horarios;
        public ObservableCollection<GrupoHorarioDTO> Horarios
        {
            get => _horarios;
            set => Set(ref _horarios, value);
        }

        private Command _selecionaItemCommand;

        public Command SelecionaItemCommand
        {
            get => _selecionaItemCommand;
            private set => Set(ref _selecionaItemCommand, value);
        }

        public HorarioViewModel(INavigationRepository navigation, IHorarioRepository horario, IConfiguracaoRepository configuracao)
        {
            _navigation = navigation;
            _horario = horario;
            _configuracao = configuracao;
            Horarios = new ObservableCollection<GrupoHorarioDTO>();
            // Command<HorarioModel> hands the bound command parameter to SelecionaItem as a
            // HorarioModel.
            SelecionaItemCommand = new Command<HorarioModel>(async (HorarioModel obj) => await SelecionaItem(obj));
        }

        public override void Init()
        {
            CarregarDados();
        }

        public override void Reload()
        {
            // CarregarDados only appends, so without this Clear every reload would duplicate all
            // groups.
            Horarios.Clear();
            CarregarDados();
        }

        void CarregarDados()
        {
            var configuracao = _configuracao.Carregar();
            // If the configuration or any link in either chain is null, nothing is added and
            // Horarios keeps its current contents, which is empty after Reload.
            if (configuracao == null)
                return;

            var turma = configuracao?.ObjPerfilSelecionado?.ObjMatriculaSelecionada?.ObjTurma;
            if (turma == null)
                return;

            var pessoa = configuracao?.ObjPerfilSelecionado?.ObjPessoa;
            if (pessoa == null)
                return;

            var horarios = _horario.CarregarHorarios(pessoa.CdPessoa, turma.DsAnosemestre);

            // Groups are added one by one into the existing collection rather than replacing it,
            // so bound views receive a change notification for each added group.
            foreach (var item in horarios.AgruparPorDiaSemana())
            {
                Horarios.Add(item);
            }

        }

        private async Task SelecionaItem(HorarioModel horarioModel)
        {
            var parametros = new Dictionary<string, string>();

            // These keys are the constants HorarioDetalheViewModel checks, and all three are
            // needed or the detail view loads nothing. The numeric codes are parsed back there
            // with Convert.ToInt32.
            parametros.Add(HorarioDetalheViewModel.CODIGO_PESSOA, horarioModel.CdPessoa.ToString());
            parametros.Add(HorarioDetalheViewModel.CODIGO_HORARIO, horarioModel.CdHorario.ToString());
            parametros.Add(HorarioDetalheViewModel.CODIGO_ANOSEMESTRE, horarioModel.DsAnosemestre);

            await _navigation.PushAsync<HorarioDetalheViewModel>(horarioModel.DsDisciplina, parametros);
        }
    }
}
