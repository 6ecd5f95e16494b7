/*
 * Lists the support materials of one discipline, enrollment and class, keeping the full loaded
 * list in _materiais and showing a filtered copy in Materiais. FiltrarCommand rebuilds Materiais
 * from _materiais using Filtro. Selecting an item opens MaterialApoioDetalheViewModel with the
 * four parameters of its list route.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Core.Interfaces;
using Core.Models;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class MaterialApoioListaViewModel : BaseViewModel
    {
        /// <summary>
        /// Parameter keys read by Init. CD_TURMA here is a different string from the detail page's
        /// CD_TURMA_MATRICULA key.
        /// </summary>
        public const string CD_DISCIPLINA = "cd_disciplina";
        public const string CD_MATRICULA = "cd_matricula";
        public const string CD_TURMA = "cd_turma";

        private readonly INavigationRepository _navigation;
        private readonly IMaterialApoioRepository _materialApoio;
        /// <summary>
        /// Unfiltered source for Filtrar. It starts empty, so filtering before Init yields an empty
        /// list.
        /// </summary>
        private IList<MaterialApoioModel> _materiais = new List<MaterialApoioModel>();

        private ObservableCollection<MaterialApoioModel> _exibirMateriais;
        public ObservableCollection<MaterialApoioModel> Materiais
        {
            get => _exibirMateriais;
            set => AtribuirCampo(ref _exibirMateriais, value);
        }

        private string _filtro;
        public string Filtro
        {
            get => _filtro;
            set => AtribuirCampo(ref _filtro, value);
        }

        private Command _itemSelecionadoCommand;
        public Command ItemSelecionadoCommand
        {
            get => _itemSelecionadoCommand;
            private set => AtribuirCampo(ref _itemSelecionadoCommand, value);
        }

        private Command _filtrarCommand;
        public Command FiltrarCommand
        {
            get => _filtrarCommand;
            private set => AtribuirCampo(ref _filtrarCommand, value);
        }

        public MaterialApoioListaViewModel(INavigationRepository navigation, IMaterialApoioRepository materialApoio)
        {
            _navigation = navigation;
            _materialApoio = materialApoio;
            Materiais = new ObservableCollection<MaterialApoioModel>();

            FiltrarCommand = new Command(Filtrar);
            ItemSelecionadoCommand = new Command<MaterialApoioModel>(async (obj) => await ItemSelecionado(obj));
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            int? cdDisciplina = null;
            int? cdMatricula = null;
            int? cdTurma = null;

            // A missing key leaves its code null, while a non-numeric value makes Convert.ToInt32
            // throw.
            if (parametros.ContainsKey(CD_DISCIPLINA))
                cdDisciplina = Convert.ToInt32(parametros[CD_DISCIPLINA]);

            if (parametros.ContainsKey(CD_MATRICULA))
                cdMatricula = Convert.ToInt32(parametros[CD_MATRICULA]);

            if (parametros.ContainsKey(CD_TURMA))
                cdTurma = Convert.ToInt32(parametros[CD_TURMA]);

            // Without all three keys nothing loads and _materiais stays empty.
            if (!cdDisciplina.HasValue || !cdMatricula.HasValue || !cdTurma.HasValue)
                return;

            // Replaces the source list, then appends its items to Materiais.
            _materiais = _materialApoio.CarregarMateriais(cdMatricula.Value, cdDisciplina.Value, cdTurma.Value);

            foreach (var m in _materiais)
                Materiais.Add(m);
        }

        /// <summary>
        /// Passes exactly the four keys the detail page's list route requires, with the item's
        /// CdTurmaMatricula under CD_TURMA_MATRICULA. DsTitulo is given as the first argument of
        /// PushAsync.
        /// </summary>
        async Task ItemSelecionado(MaterialApoioModel materialApoioModel)
        {
            var parametros = new Dictionary<string, string>();
            parametros.Add(MaterialApoioDetalheViewModel.CD_MATERIAL_APOIO, materialApoioModel.CdMaterialApoio.ToString());
            parametros.Add(MaterialApoioDetalheViewModel.CD_DISCIPLINA, materialApoioModel.CdDisciplina.ToString());
            parametros.Add(MaterialApoioDetalheViewModel.CD_MATRICULA, materialApoioModel.CdMatricula.ToString());
            parametros.Add(MaterialApoioDetalheViewModel.CD_TURMA_MATRICULA, materialApoioModel.CdTurmaMatricula.ToString());

            await _navigation.PushAsync<MaterialApoioDetalheViewModel>(materialApoioModel.DsTitulo, parametros);
        }

        void Filtrar()
        {
            // A null or empty filter restores every loaded material.
            if (string.IsNullOrEmpty(Filtro))
            {
                MostrarItensFiltrados(_materiais);
                return;
            }

            // Case-insensitive substring match on title or description, for example "mat" matches
            // "Matemática". A null title or description never matches.
            List<MaterialApoioModel> itensFiltrados = _materiais.Where(m => m.DsTitulo != null && m.DsTitulo.ToLower().Contains(Filtro.ToLower())
                                                                       || m.MeDescricao != null && m.MeDescricao.ToLower().Contains(Filtro.ToLower())).ToList();

            MostrarItensFiltrados(itensFiltrados);
        }

        /// <summary>
        /// Clears and refills the same collection instance rather than assigning a new one.
        /// </summary>
        void MostrarItensFiltrados(IList<MaterialApoioModel> itensFiltrados)
        {
            Materiais.Clear();

            foreach (var material in itensFiltrados)
                Materiais.Add(material);
        }
    }
}
