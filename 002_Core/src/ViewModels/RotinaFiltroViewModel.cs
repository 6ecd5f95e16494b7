/*
 * Edits a date range for the routine list in a modal. Init fills DtInicio and DtFim either from
 * the parameters or from a default FiltroRotinaPeriodoDTO. Filtrar copies the dates into that same
 * filter, validates it, closes the modal and hands the filter to RotinaViewModel. Cancelar closes
 * the modal without changes.
 */
using Core.DTOs;
using Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class RotinaFiltroViewModel : BaseViewModel
    {
        public const string DT_INICIO = "DT_INICIO";
        public const string DT_FIM = "DT_FIM";

        private readonly INavigationRepository _navigation;
        private readonly IMessageRepository _message;
        private FiltroRotinaPeriodoDTO _filtro;

        public DateTime DtInicio { get => dtInicio; set { if (DateTime.Equals(dtInicio, value)) return; dtInicio = value; OnPropertyChanged(); } }
        public DateTime DtFim { get => dtFim; set { if (DateTime.Equals(dtFim, value)) return; dtFim = value; OnPropertyChanged(); } }
        public Command CancelarCommand { get; private set; }
        public Command FiltrarCommand { get; private set; }

        private DateTime dtInicio;
        private DateTime dtFim;

        public RotinaFiltroViewModel(INavigationRepository navigation, IMessageRepository message)
        {
            _navigation = navigation;
            _message = message;

            CancelarCommand = new Command(async () => { await Cancelar(); });
            FiltrarCommand = new Command(async () => { await Filtrar(); });
        }

        private async Task Cancelar()
        {
            await _navigation.PopModalAsync();
        }

        private async Task Filtrar()
        {
            // _filtro is created only by Init, so Init must run before this command; the same
            // instance is updated and passed on.
            _filtro.DtInicio = DtInicio;
            _filtro.DtFim = DtFim;

            if (_filtro.IsInvalid)
            {
                await _message.Mensagem("Período inválido", "A data inicial deve ser menor ou igual que a data final.", "Ok, entendi");
                return;
            }

            // A valid range closes the modal and passes the filter to RotinaViewModel through
            // AtualizarFiltro.
            await _navigation.PopModalAsync<RotinaViewModel>(vm =>
            {
                vm.AtualizarFiltro(_filtro);
            });
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            // Defaults are used directly only when both keys are missing. If just one key is
            // present, the lookup of the other throws, and the catch falls back to defaults too.
            if (!parametros.ContainsKey(DT_INICIO) && !parametros.ContainsKey(DT_FIM))
            {
                Init();
                return;
            }

            try
            {
                // DateTime.Parse uses the current culture, and text it cannot parse also lands in
                // the catch, which resets both dates to the defaults.
                DtInicio = DateTime.Parse(parametros[DT_INICIO]);
                DtFim = DateTime.Parse(parametros[DT_FIM]);
                _filtro = new FiltroRotinaPeriodoDTO(DtInicio, DtFim);
            }
            catch(Exception e)
            {
                Plugins.AnalyticsPlugin.Instance.TrackError(e);
                Init();
            }
        }

        public override void Init()
        {
            // The defaults come from the parameterless DTO constructor and are copied into the
            // bound properties.
            _filtro = new FiltroRotinaPeriodoDTO();
            DtInicio = _filtro.DtInicio;
            DtFim = _filtro.DtFim;
        }
    }
}
