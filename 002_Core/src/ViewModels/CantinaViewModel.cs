/*
 * Shows a person's canteen balance and consumption statement for a date filter. Init reads the
 * stored configuration to find the selected profile's person code, then loads the balance, the
 * statement and the filter text. Reload refreshes the balance and the statement. AtualizarFiltro
 * is the public entry for a new filter: it swaps the filter, reloads the statement and rewrites
 * the filter text. The filter screen is opened modally and receives the current dates. Every load
 * depends on the person code having been found first.
 */
using Core.DTOs;
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
	public class CantinaViewModel : BaseViewModel
	{
		#region Fields

		private readonly INavigationRepository _navigation;
		private readonly IConfiguracaoRepository _configuracao;
		private readonly ICantinaSaldoRepository _cantinaSaldo;
		private readonly ICantinaExtratoConsumoRepository _cantinaExtratoConsumo;
		/// <summary>
		/// Stays null when there is no configuration or no selected profile; then Init loads
		/// nothing, and neither do Reload or AtualizarFiltro.
		/// </summary>
		private int? _cdPessoa;
		/// <summary>
		/// Starts as a new default filter. AtualizarFiltro replaces it even when no person is
		/// known, so a later Init uses the replaced filter.
		/// </summary>
		private FiltroCantinaPeriodoDTO _filtro;

		#endregion

		#region Properties

		private string _dsFiltro;
		public string DsFiltro
		{
			get => _dsFiltro;
			set
			{
				if (_dsFiltro == value)
					return;
				_dsFiltro = value;
				OnPropertyChanged(nameof(DsFiltro));
			}
		}

		private string _dsSaldo;
		public string DsSaldo
		{
			get => _dsSaldo;
			private set
			{
				if (_dsSaldo == value)
					return;
				_dsSaldo = value;
				OnPropertyChanged(nameof(DsSaldo));
			}
		}

		private IList<CantinaExtratoConsumoModel> _consumos;
		public IList<CantinaExtratoConsumoModel> Consumos
		{
			get => _consumos;
			private set
			{
				if (Equals(_consumos, value))
					return;
				_consumos = value;
				OnPropertyChanged(nameof(Consumos));
			}
		}

		private Command _abrirTelaFiltroCommand;
		public Command AbrirTelaFiltroCommand
		{
			get => _abrirTelaFiltroCommand;
			private set
			{
				if (Equals(_abrirTelaFiltroCommand, value))
					return;
				_abrirTelaFiltroCommand = value;
				OnPropertyChanged(nameof(AbrirTelaFiltroCommand));
			}
		}

		#endregion

		#region Constructors

		public CantinaViewModel(INavigationRepository navigation
			, IConfiguracaoRepository configuracao
			, ICantinaSaldoRepository cantinaSaldo
			, ICantinaExtratoConsumoRepository cantinaExtratoConsumo)
		{
			_navigation = navigation;
			_configuracao = configuracao;
			_cantinaSaldo = cantinaSaldo;
			_cantinaExtratoConsumo = cantinaExtratoConsumo;
			_filtro = new FiltroCantinaPeriodoDTO();

			// The private setter is used only here, so this same ObservableCollection lives for
			// the whole view model. AtualizarExtrato clears and refills it in place, and a bound
			// list sees each item change.
			Consumos = new ObservableCollection<CantinaExtratoConsumoModel>();

			AbrirTelaFiltroCommand = new Command(async () => await AbrirTelaFiltro());
		}

		#endregion

		#region Methods

		private async Task AbrirTelaFiltro()
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			// The dates go out as their ToString text under these two keys. No other state is
			// handed to the filter screen.
			parameters.Add("DT_INICIO", _filtro.DtInicio.ToString());
			parameters.Add("DT_FIM", _filtro.DtFim.ToString());

			await _navigation.PushModalAsync<CantinaFiltroViewModel>("Filtro", parameters);
		}

		public override void Init()
		{
			var configuracao = _configuracao.Carregar();

			if (configuracao == null)
				return;

			// A missing link anywhere in the chain gives null. When the configuration is null, the
			// early return above leaves any value from an earlier call in place.
			_cdPessoa = configuracao.ObjPerfilSelecionado?.ObjPessoa?.CdPessoa;

			if (_cdPessoa == null)
				return;

			AtualizarSaldo();
			AtualizarExtrato();
			AtualizarDescricaoFiltro();
		}

		/// <summary>
		/// Reads .Value directly, so every caller must check _cdPessoa for null first. Init, Reload
		/// and AtualizarFiltro each do.
		/// </summary>
		private void AtualizarSaldo() => DsSaldo = _cantinaSaldo.CarregarSaldo(_cdPessoa.Value);

		private void AtualizarExtrato()
		{
			if (Consumos.Count > 0)
				Consumos.Clear();

			// The whole filter goes to the repository, and the repository decides how its dates
			// restrict the rows.
			foreach (CantinaExtratoConsumoModel consumo in _cantinaExtratoConsumo.CarregarExtrato(_cdPessoa.Value, _filtro))
				Consumos.Add(consumo);
		}

		private void AtualizarDescricaoFiltro() =>
			DsFiltro = _filtro.ToString();

		/// <summary>
		/// DsFiltro is not touched here, because the filter has not changed.
		/// </summary>
		public override void Reload()
		{
			if (_cdPessoa == null)
				return;

			AtualizarSaldo();
			AtualizarExtrato();
		}

		public void AtualizarFiltro(FiltroCantinaPeriodoDTO filtro)
		{
			_filtro = filtro;
			if (_cdPessoa == null)
				return;

			AtualizarExtrato();
			AtualizarDescricaoFiltro();
		}

		#endregion
	}
}
