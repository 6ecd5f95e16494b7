/*
 * Shows calendar events grouped by date. Init loads all events from the repository, groups them
 * with AgruparPorData and replaces Eventos with a new collection. Each Init call therefore
 * rebuilds the whole list and notifies the view once.
 */
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using System.Collections.ObjectModel;

namespace Core.ViewModels
{
    public class CalendarioViewModel : BaseViewModel
    {
        private readonly ICalendarioRepository _calendario;
        private ObservableCollection<CalendarioAgrupadoModel> _eventos;

        public ObservableCollection<CalendarioAgrupadoModel> Eventos
        {
            get => _eventos;
            set { if (Equals(_eventos, value)) { return; } _eventos = value; OnPropertyChanged(Helpers.MemberName.Of(() => Eventos)); }
        }

        public CalendarioViewModel(ICalendarioRepository calendario)
        {
            _calendario = calendario;
        }

        public override void Init()
        {
            Eventos = new ObservableCollection<CalendarioAgrupadoModel>(_calendario.CarregaDados().AgruparPorData());
        }
    }
}
