/*
 * Relays each Toggled event of a Switch to a bindable ICommand. Attaching hooks Toggled and
 * BindingContextChanged on the switch. The context handler copies the switch's BindingContext onto
 * the behavior, so Command binds against the same object. Detaching unhooks both events and drops
 * the reference.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace Core.Behaviors
{
    public class SwitchToggleBehavior : Behavior<Switch>
    {
        #region [VARIABLES]

        Switch _uiObject;

        #endregion

        #region [PROPERTIES]

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command),
            typeof(ICommand),
            typeof(SwitchToggleBehavior));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }

            set
            {
                // Returns early for an equal value, so PropertyChanged is raised only on a real
                // change.
                if (object.Equals(Command, value)) return;
                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }
        #endregion

        #region [BASE FUNCTIONS]

        protected override void OnAttachedTo(Switch bindable)
        {
            base.OnAttachedTo(bindable);

            _uiObject = bindable;
            _uiObject.BindingContextChanged += WhenBindingContextChanged;
            _uiObject.Toggled += OnToggled;
        }

        protected override void OnDetachingFrom(Switch bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.BindingContextChanged -= WhenBindingContextChanged;
            bindable.Toggled -= OnToggled;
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

        void OnToggled(object sender, ToggledEventArgs args)
        {
            // The parameter is the behavior's BindingContext, not the new on/off state. For a
            // switch whose context is a list item, the command receives that item and must read
            // the toggled value elsewhere. Toggling on and then off again runs the command twice.
            if (Command == null) return;

            if (Command.CanExecute(BindingContext))
            {
                Command.Execute(BindingContext);
            }
        }

        #endregion
    }
}
