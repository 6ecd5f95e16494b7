using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Core.Models
{
    /// <summary>
    /// Tipo Notificação Model.
    /// </summary>
    public class NotificacaoTipoModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Nome.
        /// </summary>
        string nome;
        /// <summary>
        /// Tipo.
        /// </summary>
        int tipo;
        /// <summary>
        /// Ativo?.
        /// </summary>
        bool _ativo;
        /// <summary>
        /// Nome.
        /// </summary>
        /// <value>The nome.</value>
        public string Nome
        {
            get { return nome; }
            set
            {
                // Skips unchanged values, so a binding that writes back the same value raises no
                // event.
                if (nome == value)
                    return;

                // Stored before notifying, so handlers that read Nome see the new value.
                nome = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Type.
        /// </summary>
        /// <value>The type.</value>
        public int Tipo
        {
            get { return tipo; }
            set
            {
                if (tipo == value)
                    return;

                tipo = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Ativo?
        /// </summary>
        public bool Ativo
        {
            set
            {
                if (_ativo == value)
                    return;

                _ativo = value;
                OnPropertyChanged();
            }
            get
            {
                return _ativo;
            }
        }
        /// <summary>
        /// Occurs when property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The compiler fills propertyName with the calling member's name, so each setter
            // reports itself. The null-conditional call does nothing when there are no
            // subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
