/*
 * Lists the notification types from ITimelineTipoRepository so the user can switch each one on or
 * off, and refreshes the timeline when this screen is left. Init loads the types into Dados.
 * Tapping an item flips its Ativo flag in memory, but nothing happens if the item is null or
 * IsBusy is set. On disappearing, the first view model in the navigation is reinitialized only if
 * it is a TimelineViewModel.
 */
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Xamarin.Forms;
using System;
using System.Collections.ObjectModel;

namespace Core.ViewModels
{
    public class TimelineConfiguracaoViewModel : BaseViewModel
    {
        private readonly INavigationRepository _navigation;
        private readonly ITimelineTipoRepository _timelineTipo;

        private ObservableCollection<NotificacaoTipoModel> _dados;

        public TimelineConfiguracaoViewModel(INavigationRepository navigation, ITimelineTipoRepository timelineTipo)
        {
            _navigation = navigation;
            _timelineTipo = timelineTipo;
        }

        public ObservableCollection<NotificacaoTipoModel> Dados
        {
            get => _dados;
            set
            {
                if (Equals(Dados, value)) return;

                _dados = value;
                OnPropertyChanged();
            }
        }

        public override void Init()
        {
            // Each Init call builds a new collection and replaces the previous one.
            Dados = new ObservableCollection<NotificacaoTipoModel>(_timelineTipo.CarregaDados());
        }

        public override void OnDisappearing()
        {
            var viewModel = _navigation.GetFirstNavigationViewModel();

            // Compares exact types, so a subclass of TimelineViewModel would not be reinitialized.
            if (viewModel.GetType() == typeof(TimelineViewModel))
            {
                viewModel.Init();
            }
        }

        /// <summary>
        /// Each read of this property returns a new Command instance.
        /// </summary>
        public Command SelecionaItemCommand
        {
            get => 
                new Command<NotificacaoTipoModel>((timelineTipo) => SelecionaItem(timelineTipo));
        }

        private void SelecionaItem(NotificacaoTipoModel timelineTipo)
        {
            if (timelineTipo == null)
            {
                return;
            }

            if (IsBusy)
            {
                return;
            }

            // Only the model's flag changes; this method calls no repository.
            timelineTipo.Ativo = !timelineTipo.Ativo;
        }

        public Command SelecionaToggleCommand
        {
            get =>
                new Command<NotificacaoTipoModel>((timelineTipo) => SelecionaToggle(timelineTipo));
        }

        private void SelecionaToggle(NotificacaoTipoModel timelineTipo)
        {
            if (timelineTipo == null)
            {
                return;
            }

            if (IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
