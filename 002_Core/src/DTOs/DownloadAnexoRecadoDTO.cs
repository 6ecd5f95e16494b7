/*
 * Tracks the download state of a message attachment for a bound view. The constructor seeds the
 * state from the message model, and the public methods move it between not downloaded, downloading
 * and downloaded. Each method rewrites the flags, progress, icon and state together so they stay
 * consistent. Every setter raises PropertyChanged only when the value really differs.
 */
using System;
using System.ComponentModel;
using Core.Enums;
using Core.Fonts;
using Core.Models;

namespace Core.DTOs
{
    public class DownloadAnexoRecadoDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// One transition fires an event per changed property, in assignment order, so a listener
        /// can see mixed intermediate values between them.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Without an attachment the constructor returns early. That leaves both flags false,
        /// progress 0, a null icon and SituacaoDownload at the enum default.
        /// </summary>
        public DownloadAnexoRecadoDTO(RecadoMensagemModel mensagemModel)
        {
            if (!mensagemModel.SnAnexo)
            {
                return;
            }

            if (mensagemModel.SnBaixado)
            {
                SnBaixado = true;
                SnBaixando = false;
                VlProgresso = 1;
                IconeDownload = string.Empty;
                SituacaoDownload = SituacaoDownloadEnum.Baixado;
            }

            if (!mensagemModel.SnBaixado)
            {
                // IdDownload is copied only when not yet downloaded; a downloaded attachment keeps
                // it null.
                IdDownload = mensagemModel.IdDownload;
                SnBaixado = false;
                SnBaixando = false;
                VlProgresso = 0;
                IconeDownload = FontAwesome.Download;
                SituacaoDownload = SituacaoDownloadEnum.NaoBaixado;
            }
        }

        #region PROPRIEDADES

        // ID do download iniciado
        private string _idDownload;
        public string IdDownload
        {
            get => _idDownload;
            set
            {
                // Ordinal comparison; two nulls count as equal and raise nothing.
                if (string.Equals(_idDownload, value, StringComparison.Ordinal)) return;
                _idDownload = value;
                NotifyPropertyChanged(nameof(IdDownload));
            }
        }

        // Indica que está realizando o download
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

        // Indica que realizou o download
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

        // Valor do progresso do download
        private double _vlProgresso;
        public double VlProgresso
        {
            get => _vlProgresso;
            set
            {
                // Exact double comparison; NaN never equals itself, so it would notify on every
                // set.
                if (_vlProgresso == value) return;
                _vlProgresso = value;
                NotifyPropertyChanged(nameof(VlProgresso));
            }
        }

        // Icone do download
        private string _iconeDownload;
        public string IconeDownload
        {
            get => _iconeDownload;
            set
            {
                if (string.Equals(_iconeDownload, value, StringComparison.Ordinal)) return;
                _iconeDownload = value;
                NotifyPropertyChanged(nameof(IconeDownload));
            }
        }

        // Situacão do download
        private SituacaoDownloadEnum _situacaoDownload;
        public SituacaoDownloadEnum SituacaoDownload
        {
            get => _situacaoDownload;
            // Private setter: the state changes only through the methods below, which set it
            // alongside the flags.
            private set
            {
                if (_situacaoDownload == value) return;
                _situacaoDownload = value;
                NotifyPropertyChanged(nameof(SituacaoDownload));
            }
        }

        #endregion

        #region MÉTODOS

        // Iniciar download do anexo
        public void IniciarDownload(string idDownload)
        {
            IdDownload = idDownload;
            SnBaixado = false;
            SnBaixando = true;
            VlProgresso = 0;
            IconeDownload = FontAwesome.FaTimes;
            SituacaoDownload = SituacaoDownloadEnum.Baixando;
        }

        // Cancelar download do anexo
        public void CancelarDownload()
        {
            // IdDownload is not cleared, so it still holds the last started download.
            SnBaixado = false;
            SnBaixando = false;
            VlProgresso = 0;
            IconeDownload = FontAwesome.Download;
            SituacaoDownload = SituacaoDownloadEnum.NaoBaixado;
        }

        // Finalizar download do anexo
        public void FinalizarDownload()
        {
            SnBaixado = true;
            SnBaixando = false;
            // 1 means complete, as in the constructor's downloaded branch; the icon becomes empty,
            // not null.
            VlProgresso = 1;
            IconeDownload = string.Empty;
            SituacaoDownload = SituacaoDownloadEnum.Baixado;
        }

        // Atualizar o progresso do download
        public void AtualizarProgressoDownload(double vlProgresso)
        {
            // Also sets the downloading flags, so updates work without IniciarDownload. On
            // repeated calls only VlProgresso notifies, since the rest already match.
            SnBaixado = false;
            SnBaixando = true;
            // Stored unchecked; on the 0 to 1 scale that FinalizarDownload implies, 0.4 is 40
            // percent.
            VlProgresso = vlProgresso;
            IconeDownload = FontAwesome.FaTimes;
            SituacaoDownload = SituacaoDownloadEnum.Baixando;
        }

        // Resetar situação do download
        public void ResetarDownload()
        {
            // Same end state as CancelarDownload, IdDownload included.
            CancelarDownload();
        }

        // Notificar alteração de propriedade
        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
