/*
 * Holds an observable, titled list of MenuModel items. The title raises PropertyChanged next to
 * the collection's own change events.
 */
using System.Collections.ObjectModel;

namespace Core.Models
{
    /// <summary>
    /// Grupo de cardapio
    /// </summary>
    public class GrupoMenuModel : ObservableCollection<MenuModel>
    {
        private string _titulo;

        /// <summary>
        /// Titulo do cardapio
        /// </summary>
        public string Titulo
        {
            get => _titulo;
            set
            {
                // Returning early skips notifying when the value is unchanged, including null to
                // null.
                if (string.Equals(_titulo, value))
                    return;

                _titulo = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Titulo"));
            }
        }
    }

}
