/*
 * Backs a modal for choosing a task date range. Init fills DtInicio and DtFim from the DT_INICIO
 * and DT_FIM parameters. When those are absent or cannot be parsed, it uses a default
 * FiltroTarefaPeriodoDTO instead, and it keeps the DTO in _filtro. Filtrar copies the bound dates
 * back into _filtro. If the range is invalid, the modal stays open with a message; otherwise it
 * closes and passes _filtro to TarefaViewModel.AtualizarFiltro. Cancelar closes without passing
 * anything back.
 */
using Core.DTOs;
using Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class TarefaFiltroViewModel : BaseViewModel
    {
        public const string DT_INICIO = "DT_INICIO";
        public const string DT_FIM = "DT_FIM";

        private readonly INavigationRepository _navigation;
        private readonly IMessageRepository _message;

        /// <summary>
        /// Created by either Init overload and reused by Filtrar, so Init must run before
        /// FiltrarCommand.
        /// </summary>
        private FiltroTarefaPeriodoDTO _filtro;


        private DateTime _dtInicio;
        public DateTime DtInicio
        {
            get => _dtInicio;
            set
            {
                // DateTime.Equals compares ticks only, so a value that differs only in Kind raises
                // no notification.
                if (DateTime.Equals(_dtInicio, value))
                    return;

                _dtInicio = value;
                OnPropertyChanged(nameof(DtInicio));
            }
        }

        private DateTime _dtFim;
        public DateTime DtFim
        {
            get => _dtFim;
            set
            {
                if (DateTime.Equals(_dtFim, value))
                    return;

                _dtFim = value;
                OnPropertyChanged(nameof(DtFim));
            }
        }

        private Command _cancelarCommand;
        public Command CancelarCommand
        {
            get => _cancelarCommand;
            private set
            {
                if (Equals(_cancelarCommand, value))
                    return;

                _cancelarCommand = value;
                OnPropertyChanged(nameof(CancelarCommand));
            }
        }


        private Command _filtrarCommand;
        public Command FiltrarCommand
        {
            get => _filtrarCommand;
            private set
            {
                if (Equals(_filtrarCommand, value))
                    return;

                _filtrarCommand = value;
                OnPropertyChanged(nameof(FiltrarCommand));
            }
        }

        #region Construtor
        public TarefaFiltroViewModel(
            INavigationRepository navigation,
            IMessageRepository message)
        {
            _navigation = navigation;
            _message = message;

            CancelarCommand = new Command(async () => await Cancelar());
            FiltrarCommand = new Command(async () => await Filtrar());
        }
        #endregion

        #region Tasks - async/await
        private async Task Cancelar()
        {
            await _navigation.PopModalAsync();
        }

        private async Task Filtrar()
        {
            _filtro.DtInicio = DtInicio;
            _filtro.DtFim = DtFim;

            // The message tells the user the start date must be on or before the end date, and the
            // modal stays open so it can be corrected.
            if (_filtro.IsInvalid)
            {
                await _message.Mensagem("Período inválido", "A data inicial deve ser menor ou igual que a data final.", "Ok, entendi");
                return;
            }

            // The same _filtro instance is handed to TarefaViewModel as the modal closes.
            await _navigation.PopModalAsync<TarefaViewModel>(vm => vm.AtualizarFiltro(_filtro));
        }
        #endregion


        #region Metodos
        public override void Init(Dictionary<string, string> parametros)
        {
            // Defaults are used directly only when both keys are missing. If just one is present,
            // looking up the other throws KeyNotFoundException, and the catch also falls back to
            // defaults.
            if (!parametros.ContainsKey(DT_INICIO) && !parametros.ContainsKey(DT_FIM))
            {
                Init();
                return;
            }

            try
            {
                // DateTime.Parse uses the current culture. Any parse or lookup failure is tracked,
                // and the default period replaces it.
                DtInicio = DateTime.Parse(parametros[DT_INICIO]);
                DtFim = DateTime.Parse(parametros[DT_FIM]);
                _filtro = new FiltroTarefaPeriodoDTO(DtInicio, DtFim);
            }
            catch (Exception exception)
            {
                Core.Plugins.AnalyticsPlugin.Instance.TrackError(exception);
                Init();
            }
        }

        public override void Init()
        {
            // The dates shown come from the DTO's parameterless constructor.
            _filtro = new FiltroTarefaPeriodoDTO();
            DtInicio = _filtro.DtInicio;
            DtFim = _filtro.DtFim;
        }
        #endregion
    }
}
