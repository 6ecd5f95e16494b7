/*
 * Observable, non-persisted content item that derives from BaseViewModel so that bindings are told
 * when its name, path, download id, progress or byte counts change. Every setter compares the new
 * value with the stored one and returns early when they are equal, so NotifyPropertyChanged runs
 * only on a real change.
 */
using System;
using Core.ViewModels;

namespace Core.Models
{
    public class MaterialConteudoModel : BaseViewModel
    {
        string name;
        string filepath;
        string _downloadId;
        double _progresso;
        bool _baixando;
        long _tamanhoTotal;
        long _tamanhoBaixado;

        public string Nome
        {
            get => name;
            set
            {
                // The comparison is ordinal, meaning case-sensitive and culture-independent:
                // "a.pdf" replacing "A.pdf" counts as a change and notifies. Two null values
                // compare equal.
                if (string.Equals(name, value, StringComparison.Ordinal))
                    return;

                name = value;
                NotifyPropertyChanged();
            }
        }

        public string Arquivo
        {
            get => filepath;
            set
            {
                if (string.Equals(filepath, value, StringComparison.Ordinal))
                    return;

                filepath = value;
                NotifyPropertyChanged();
            }
        }

        public string DownloadId
        {
            get => _downloadId;
            set
            {
                if (string.Equals(_downloadId, value, StringComparison.Ordinal))
                    return;

                _downloadId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Progresso is stored exactly as given. Nothing here derives it from TamanhoBaixado and
        /// TamanhoTotal or clamps it to a range.
        /// </summary>
        public double Progresso
        {
            get => _progresso;
            set
            {
                // Because NaN never equals itself under ==, assigning NaN again still passes this
                // check and notifies every time.
                if (_progresso == value)
                    return;

                _progresso = value;
                NotifyPropertyChanged();
            }
        }

        public bool Baixando
        {
            get => _baixando;
            set
            {
                if (_baixando == value)
                    return;

                _baixando = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// TamanhoTotal and TamanhoBaixado are long values, so byte counts above int.MaxValue fit.
        /// The class does not check that the downloaded count stays at or below the total.
        /// </summary>
        public long TamanhoTotal
        {
            get => _tamanhoTotal;
            set
            {
                if (_tamanhoTotal == value)
                    return;

                _tamanhoTotal = value;
                NotifyPropertyChanged();
            }
        }

        public long TamanhoBaixado
        {
            get => _tamanhoBaixado;
            set
            {
                if (_tamanhoBaixado == value)
                    return;

                _tamanhoBaixado = value;
                NotifyPropertyChanged();
            }
        }
    }
}
