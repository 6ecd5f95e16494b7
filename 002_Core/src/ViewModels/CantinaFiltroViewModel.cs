/*
 * Runs a modal that edits a start and end date for filtering canteen data. Init seeds the two
 * bound dates and the FiltroCantinaPeriodoDTO, either from date strings in the parameters or from
 * the DTO's defaults. Filtrar copies the edited dates into that DTO and rejects an invalid period
 * with a message. Otherwise it closes the modal and hands the DTO to
 * CantinaViewModel.AtualizarFiltro, while Cancelar closes it without passing anything back. Init
 * must run before Filtrar, since _filtro is created only there.
 */
using Core.DTOs;
using Core.Interfaces;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    public class CantinaFiltroViewModel : BaseViewModel
    {
        public const string DT_INICIO = "DT_INICIO";
        public const string DT_FIM = "DT_FIM";

        private readonly INavigationRepository _navigation;
        private readonly IMessageRepository _message;

        private FiltroCantinaPeriodoDTO _filtro;

        private DateTime _dtInicio;
        private DateTime _dtFim;
        private Command _cancelarCommand;
        private Command _filtrarCommand;

        public DateTime DtInicio
        {
            get => _dtInicio;
            set { if (DateTime.Equals(_dtInicio, value)) { return; } _dtInicio = value; OnPropertyChanged(Helpers.MemberName.Of(() => DtInicio)); }
        }

        public DateTime DtFim
        {
            get => _dtFim;
            set { if (DateTime.Equals(_dtFim, value)) { return; } _dtFim = value; OnPropertyChanged(Helpers.MemberName.Of(() => DtFim)); }
        }

        public Command CancelarCommand
        {
            get => _cancelarCommand;
            private set { if (Equals(_cancelarCommand, value)) { return; } _cancelarCommand = value; OnPropertyChanged(Helpers.MemberName.Of(() => CancelarCommand)); }
        }

        public Command FiltrarCommand
        {
            get => _filtrarCommand;
            private set { if (Equals(_filtrarCommand, value)) { return; } _filtrarCommand = value; OnPropertyChanged(Helpers.MemberName.Of(() => FiltrarCommand)); }
        }

        public CantinaFiltroViewModel(INavigationRepository navigation, IMessageRepository message)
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
            _filtro.DtInicio = DtInicio;
            _filtro.DtFim = DtFim;
            if (_filtro.IsInvalid)
            {
                await _message.Mensagem("Período inválido", "A data inicial deve ser menor ou igual que a data final.", "Ok, entendi");
                return;
            }

            await _navigation.PopModalAsync<CantinaViewModel>((vm) => { vm.AtualizarFiltro(_filtro); });
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            // The defaults are used directly only when both keys are missing. If either key is
            // present, both are read, and a missing one throws inside the try.
            if (!parametros.ContainsKey(DT_INICIO) && !parametros.ContainsKey(DT_FIM))
            {
                Init();
                return;
            }

            try
            {
                // DateTime.Parse follows the current culture. If DtFim fails after DtInicio was
                // already set, the catch calls Init(), which overwrites both with the DTO
                // defaults.
                DtInicio = DateTime.Parse(parametros[DT_INICIO]);
                DtFim = DateTime.Parse(parametros[DT_FIM]);
                _filtro = new FiltroCantinaPeriodoDTO(DtInicio, DtFim);
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                Init();
            }
        }

        public override void Init()
        {
            // The defaults come from the DTO's parameterless constructor, and the bound dates are
            // copied from it so the properties match the filter.
            _filtro = new FiltroCantinaPeriodoDTO();
            DtInicio = _filtro.DtInicio;
            DtFim = _filtro.DtFim;
        }
    }
}
