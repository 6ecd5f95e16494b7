/*
 * Forwards each text change of a SearchBar to a bindable ICommand and passes the new text as its
 * parameter. OnAttachedTo hooks the bar's TextChanged and BindingContextChanged events. The
 * context handler copies the bar's BindingContext onto the behavior, so Command can bind to the
 * same view model. OnDetachingFrom unhooks both events and drops the stored bar.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace Core.Behaviors
{
    public class SearchBarTextBehavior : Behavior<SearchBar>
    {
        #region [VARIABLES]

        SearchBar _uiObject;

        #endregion

        #region [PROPERTIES]
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command),
            typeof(ICommand),
            typeof(SearchBarTextBehavior));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }

            set
            {
                // Returns early on an unchanged value, so PropertyChanged is raised only on a real
                // change; object.Equals treats two nulls as equal.
                if (object.Equals(Command, value))
                    return;

                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }
        #endregion

        #region [BASE FUNCTIONS]
        protected override void OnAttachedTo(SearchBar bindable)
        {
            base.OnAttachedTo(bindable);

            // The bar is kept in _uiObject because OnBindingContextChanged reads its context
            // later.
            _uiObject = bindable;
            _uiObject.BindingContextChanged += WhenBindingContextChanged;
            _uiObject.TextChanged += WhenTextChanged;
        }

        protected override void OnDetachingFrom(SearchBar bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.BindingContextChanged -= WhenBindingContextChanged;
            bindable.TextChanged -= WhenTextChanged;
            _uiObject = null;
        }

        void WhenBindingContextChanged(object sender, EventArgs args)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = _uiObject.BindingContext;
        }

        void WhenTextChanged(object sender, TextChangedEventArgs args)
        {
            // Runs on every keystroke with the full new text: typing "a" then "b" executes with
            // "a" and then with "ab". CanExecute is asked first with the same text, so the command
            // can reject it.
            if (Command == null) return;

            if (Command.CanExecute(args.NewTextValue))
            {
                Command.Execute(args.NewTextValue);
            }
        }
        #endregion

    }
}
