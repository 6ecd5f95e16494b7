/*
 * Builds one tab per entry of the bound view model's Etapas and opens the tab whose key matches
 * EtapaAtual. Each tab change tells the view model to wait, then starts a one-second timer that
 * runs the filter command with the shown tab's stage number. A timer started by an earlier change
 * finds the deadline pushed forward and returns without loading. The view model is read from
 * BindingContext and cached for later calls.
 */
using Core.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoletimTabView : RootTabbedPage
    {
        /// <summary>
        /// Ticks one second after the latest page change; each timer compares against it to skip
        /// loads superseded by a newer change.
        /// </summary>
        private long _timestamp;
        private ViewModels.BoletimTabViewModel _viewModel;

        public BoletimTabView()
        {
            InitializeComponent();
            BindingContextChanged += WhenBindingContextChanged;
        }

        protected override void OnDisappearing()
        {
            // Removed here, so binding changes after the page leaves view add no tabs.
            BindingContextChanged -= WhenBindingContextChanged;
            base.OnDisappearing();
        }

        void WhenBindingContextChanged(object sender, EventArgs e)
        {
            var viewModel = GetViewModel();
            if(viewModel is null)
                return;

            var etapas = viewModel.Etapas;
            var etapaAtual = viewModel.EtapaAtual;

            if(etapas is null)
                return;

            // The dictionary's enumeration order sets the tab order, and the index search below
            // relies on that same order.
            foreach(var etapa in etapas)
                Children.Add(new BoletimAndroidView
                {
                    Title = etapa.Value,
                    NrEtapa = etapa.Key
                });

            if(etapaAtual.HasValue)
            {
                var index = 0;
                foreach(var etapa in etapas)
                {
                    if(etapaAtual.Value == etapa.Key)
                    {
                        CurrentPage = Children[index];
                        break;
                    }
                    index++;
                }
            }
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            _timestamp = DateTime.Now.AddSeconds(1).Ticks;
            GetViewModel()?.AguardarCarregamento();

            // Returning false on both paths makes each timer fire only once.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if(DateTime.Now.Ticks < _timestamp)
                    return false;

                CarregarConteudoAba();
                return false;
            });
        }

        void CarregarConteudoAba()
        {
            if(!(CurrentPage is BoletimAndroidView androidView))
                return;

            var viewModel = GetViewModel();
            if(viewModel is null)
                return;

            viewModel.SelecionaItemFiltroCommand.Execute(androidView.NrEtapa);
        }

        ViewModels.BoletimTabViewModel GetViewModel()
        {
            // Once a non-null cast is cached, later BindingContext changes don't replace it.
            if(_viewModel is null)
                _viewModel = BindingContext as ViewModels.BoletimTabViewModel;

            return _viewModel;
        }
    }
}
