/*
 * Bindable group of arbitrary row objects with left and right titles and a
 * TemplateBoletimGrupoEnum value. As an ObservableCollection it reports item changes, and each
 * property setter raises PropertyChanged through the collection's protected OnPropertyChanged only
 * when the value really changes, so bound views refresh without redundant events.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Core.Enums;

namespace Core.DTOs
{
    public class BoletimListaGrupoDTO : ObservableCollection<object>
    {
        private string tituloEsquerda;

        public string TituloEsquerda
        {
            get { return tituloEsquerda; }
            set
            {
                // Ordinal comparison: titles that differ only in case count as a change and
                // notify.
                if (!string.Equals(tituloEsquerda, value, StringComparison.Ordinal))
                {
                    tituloEsquerda = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(TituloEsquerda)));
                }
            }
        }

        private string tituloDireita;

        public string TituloDireita
        {
            get { return tituloDireita; }
            set
            {
                if (!string.Equals(tituloDireita, value, StringComparison.Ordinal))
                {
                    tituloDireita = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(TituloDireita)));
                }
            }
        }

        private TemplateBoletimGrupoEnum template;

        public TemplateBoletimGrupoEnum Template
        {
            get { return template; }
            set
            {
                if (template != value)
                {
                    template = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Template)));
                }
            }
        }
    }
}
