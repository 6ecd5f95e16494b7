/*
 * Holds an observable, titled group of RecadoMensagemModel items that the constructor fills from a
 * sequence. Title changes raise PropertyChanged like the collection's own events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Core.Models{
    /// <summary>
    /// Grupo de recados
    /// </summary>
    public class GrupoRecadoModel : ObservableCollection<RecadoMensagemModel>
    {
        private string _titulo;
        /// <summary>
        /// Titulo do grupo de recados
        /// </summary>
        public string Titulo
        {
            get { return _titulo; }
            set
            {
                // string.Equals is ordinal and case-sensitive, so "A" to "a" still notifies.
                if (string.Equals(_titulo, value))
                    return;

                _titulo = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Titulo"));
            }
        }
        /// <summary>
        /// Items are added one by one. An empty sequence gives an empty titled group, and a null
        /// one throws when enumerated.
        /// </summary>
        public GrupoRecadoModel(string titulo, IEnumerable<RecadoMensagemModel> recados)
        {
            Titulo = titulo;
            foreach (var recado in recados)
                Add(recado);
        }
    }
}
