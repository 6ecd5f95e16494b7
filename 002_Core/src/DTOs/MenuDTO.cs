/*
 * Holds one menu entry's data for binding. Only SnCarregandoLink raises PropertyChanged, so
 * changes to the other properties after binding do not reach the view.
 */
using System.ComponentModel;

namespace Core.DTOs
{
	public class MenuDTO : INotifyPropertyChanged
    {
		private bool _snCarregandoLink;

        public event PropertyChangedEventHandler PropertyChanged;
        public string DsMenu { get; set; }
        public string DsChave { get; set; }
        public int Template { get; set; }
        public Models.PerfilModel ObjPerfil { get; set; }
        public int CdAppPerfilMenuCustomizado { get; set; }
        public bool SnAbrirLinkDentroApp { get; set; }
		public bool SnCarregandoLink
		{
			get { return _snCarregandoLink; }
			set
			{
				// Skipping equal values avoids redundant notifications when the loading flag is
				// set repeatedly.
				if (_snCarregandoLink == value)
					return;
				_snCarregandoLink = value;
				OnPropertyChanged(nameof(SnCarregandoLink));
			}
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
    }
}
