/*
 * Builds one tab per entry of the view model's Etapas once a binding context arrives, then selects
 * the tab whose key equals EtapaAtual. Each tab switch calls AguardarCarregamento at once, then
 * loads that tab's content about a second later through SelecionaItemFiltroCommand, passing the
 * tab's NrEtapa.
 */
using System;
using Core.Controls;
using Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AulaTabView : RootTabbedPage
	{
		public AulaTabView()
		{
			InitializeComponent();

			BindingContextChanged += WhenBindingContextChanged;
		}

		protected override void OnDisappearing()
		{
			// The handler is attached only in the constructor.
			BindingContextChanged -= WhenBindingContextChanged;

			base.OnDisappearing();
		}

		private void WhenBindingContextChanged(object sender, EventArgs e)
		{
			var viewModel = GetViewModel();
			if (viewModel == null)
				return;

			var etapas = viewModel.Etapas;
			var atual = viewModel.EtapaAtual;

			if (etapas == null)
				return;

			foreach (var item in etapas)
				Children.Add(new AulaAndroidView { Title = item.Value, NrEtapa = item.Key });

			if (atual != null)
			{
				var i = 0;

				// i holds the key's position in Etapas, so the third key selects Children[2].
				foreach (var item in etapas)
				{
					if (atual == item.Key)
					{
						CurrentPage = Children[i];
						break;
					}

					i++;
				}
			}
		}

		private long _timestamp;

		private AulaTabViewModel _viewModel;

		protected override void OnCurrentPageChanged()
		{
			base.OnCurrentPageChanged();

			// Each switch pushes this deadline later, so an older timer that fires before it
			// returns without loading. Rapid switching loads only the last tab.
			_timestamp = DateTime.Now.AddSeconds(1).Ticks;

			GetViewModel()?.AguardarCarregamento();

			Device.StartTimer(TimeSpan.FromSeconds(1), () =>
			{
				if (DateTime.Now.Ticks < _timestamp)
					return false;

				CarregarConteudoAba();

				return false;
			});
		}

		private void CarregarConteudoAba()
		{
			if (!(CurrentPage is AulaAndroidView aba))
				return;

			var viewModel = GetViewModel();
			if (viewModel == null)
				return;

			viewModel.SelecionaItemFiltroCommand.Execute(aba.NrEtapa);
		}

		private AulaTabViewModel GetViewModel()
		{
			// The first AulaTabViewModel found is cached, and later binding contexts are ignored.
			if (_viewModel == null)
				_viewModel = BindingContext as AulaTabViewModel;

			return _viewModel;
		}
	}
}
