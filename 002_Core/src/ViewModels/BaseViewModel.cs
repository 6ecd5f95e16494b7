using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Core.ViewModels
{
    /// <summary>
    /// Base of every view model. NavigationRepository sets Title, calls Init (or Init with the
    /// navigation parameters) before binding, Reload when a cached page is shown again, and
    /// OnAppearing/OnDisappearing from the page events. The notification helpers are the several
    /// spellings the view models use, all over one implementation.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _title;
        public string Title
        {
            get => _title;
            set => Set(ref _title, value);
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => Set(ref _isBusy, value);
        }

        public virtual void Init() { }

        public virtual void Init(Dictionary<string, string> parametros) { }

        public virtual void Reload() { }

        public virtual void OnAppearing() { }

        public virtual void OnDisappearing() { }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> propriedade) => OnPropertyChanged(NomeDe(propriedade));

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propriedade) => OnPropertyChanged(NomeDe(propriedade));

        protected void Notify(string propertyName) => OnPropertyChanged(propertyName);

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null) => OnPropertyChanged(propertyName);

        /// <summary>
        /// Stores the value and notifies only when it changed; true when it changed.
        /// </summary>
        protected bool Set<T>(ref T campo, T valor, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(campo, valor)) { return false; }
            campo = valor;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool AtribuirCampo<T>(ref T campo, T valor, [CallerMemberName] string propertyName = null) => Set(ref campo, valor, propertyName);

        private static string NomeDe<T>(Expression<Func<T>> propriedade)
        {
            var corpo = propriedade.Body is UnaryExpression u ? u.Operand : propriedade.Body;
            return (corpo as MemberExpression)?.Member.Name;
        }
    }
}
