/*
 * Wraps a support-material file record for binding. The constructor copies the identifying codes,
 * link, name and download flags from the model, while progress and the two byte sizes always start
 * at zero. Every setter compares with the stored value and raises PropertyChanged only on change.
 * VlTamanhoTotal also raises the derived SnMostrarTamanhoTotal, which has no field of its own and
 * is announced nowhere else.
 */
using System;
using System.ComponentModel;
using Core.Models;

namespace Core.DTOs
{
    public class MaterialApoioArquivoDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Progress and sizes are not read from the model. Because the fields already start at 0,
        /// those three assignments raise nothing, and any event here has no subscriber yet.
        /// </summary>
        public MaterialApoioArquivoDTO(MaterialApoioArquivoModel materialApoioArquivoModel)
        {
            // Modelo de origem
            CdMaterialApoioArquivo = materialApoioArquivoModel.CdMaterialApoioArquivo;
            DsLink = materialApoioArquivoModel.DsLink;
            DsNomeArquivo = materialApoioArquivoModel.DsNomeArquivo;
            DownloadId = materialApoioArquivoModel.DownloadId;
            SnBaixado = materialApoioArquivoModel.SnBaixado;
            // SnBaixando is copied as stored, so a file marked in progress comes back in progress
            // with VlProgresso 0 until it is updated.
            SnBaixando = materialApoioArquivoModel.SnBaixando;
            VlProgresso = 0;
            VlTamanhoTotal = 0;
            VlTamanhoBaixado = 0;
            CdMatricula = materialApoioArquivoModel.CdMatricula;
            CdDisciplina = materialApoioArquivoModel.CdDisciplina;
            CdTurma = materialApoioArquivoModel.CdTurma;
        }

        #region PROPRIEDADES

        // Código do material da aúla
        private int _cdMaterialApoioArquivo;
        public int CdMaterialApoioArquivo
        {
            get => _cdMaterialApoioArquivo;
            set
            {
                if (_cdMaterialApoioArquivo == value) return;
                _cdMaterialApoioArquivo = value;
                NotifyPropertyChanged(nameof(CdMaterialApoioArquivo));
            }
        }

        // Descrição do link do arquivo
        private string _dsLink;
        public string DsLink
        {
            get => _dsLink;
            set
            {
                // Ordinal comparison: strings differing only in case count as changed and notify,
                // while two nulls count as equal.
                if (string.Equals(_dsLink, value, StringComparison.Ordinal)) return;
                _dsLink = value;
                NotifyPropertyChanged(nameof(DsLink));
            }
        }

        // Descrição do Nome do arquivo
        private string _dsNomeArquivo;
        public string DsNomeArquivo
        {
            get => _dsNomeArquivo;
            set
            {
                if (string.Equals(_dsNomeArquivo, value, StringComparison.Ordinal)) return;
                _dsNomeArquivo = value;
                NotifyPropertyChanged(nameof(DsNomeArquivo));
            }
        }

        // Id de controle do download em segundo plano
        private string _downloadId;
        public string DownloadId
        {
            get => _downloadId;
            set
            {
                if (string.Equals(_downloadId, value, StringComparison.Ordinal)) return;
                _downloadId = value;
                NotifyPropertyChanged(nameof(DownloadId));
            }
        }

        // Indica que foi baixado
        private bool _snBaixado;
        public bool SnBaixado
        {
            get => _snBaixado;
            set
            {
                if (_snBaixado == value) return;
                _snBaixado = value;
                NotifyPropertyChanged(nameof(SnBaixado));
            }
        }

        // Indica que está sendo baixado
        private bool _snBaixando;
        public bool SnBaixando
        {
            get => _snBaixando;
            set
            {
                if (_snBaixando == value) return;
                _snBaixando = value;
                NotifyPropertyChanged(nameof(SnBaixando));
            }
        }

        // Progresso do download
        private double _vlProgresso;
        public double VlProgresso
        {
            get => _vlProgresso;
            set
            {
                // Exact double equality decides whether to notify, so even a tiny progress step
                // raises an event.
                if (_vlProgresso == value) return;
                _vlProgresso = value;
                NotifyPropertyChanged(nameof(VlProgresso));
            }
        }


        // Tamanho em bytes do arquivo
        private long _vlTamanhoTotal;
        public long VlTamanhoTotal
        {
            get => _vlTamanhoTotal;
            set
            {
                if (_vlTamanhoTotal == value) return;
                _vlTamanhoTotal = value;
                // SnMostrarTamanhoTotal is computed, so it must be announced here by hand, before
                // VlTamanhoTotal itself. Example: 0 to 2048 raises both and the flag turns true;
                // 2048 to 4096 raises both though the flag stays true; setting 2048 again raises
                // nothing.
                NotifyPropertyChanged(nameof(SnMostrarTamanhoTotal));
                NotifyPropertyChanged(nameof(VlTamanhoTotal));
            }
        }

        /// <summary>
        /// True for any nonzero size, negative included; the constructor's 0 keeps it false until a
        /// size is set.
        /// </summary>
        public bool SnMostrarTamanhoTotal => (VlTamanhoTotal != 0);

        // Tamanho baixado em bytes do arquivo
        private long _vlTamanhoBaixado;
        public long VlTamanhoBaixado
        {
            get => _vlTamanhoBaixado;
            set
            {
                // Changes here do not touch SnMostrarTamanhoTotal; the downloaded count and the
                // total are set separately and nothing checks one against the other.
                if (_vlTamanhoBaixado == value) return;
                _vlTamanhoBaixado = value;
                NotifyPropertyChanged(nameof(VlTamanhoBaixado));
            }
        }

        // Número de matrícula
        private int _cdMatricula;
        public int CdMatricula
        {
            get => _cdMatricula;
            set
            {
                // Enrollment, discipline and class codes follow the same notify-on-change pattern
                // and are first filled from the model in the constructor.
                if (_cdMatricula == value) return;
                _cdMatricula = value;
                NotifyPropertyChanged(nameof(CdMatricula));
            }
        }

        // Código da disciplina
        private int _cdDisciplina;
        public int CdDisciplina
        {
            get => _cdDisciplina;
            set
            {
                if (_cdDisciplina == value) return;
                _cdDisciplina = value;
                NotifyPropertyChanged(nameof(CdDisciplina));
            }
        }

        // Código da Turma
        private int _cdTurma;
        public int CdTurma
        {
            get => _cdTurma;
            set
            {
                if (_cdTurma == value) return;
                _cdTurma = value;
                NotifyPropertyChanged(nameof(CdTurma));
            }
        }

        #endregion

        #region MÉTODOS

        // Notificar alteração de propriedade
        protected void NotifyPropertyChanged(string propertyName)
        {
            // Raised synchronously on the caller's thread; with no subscribers the
            // null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
