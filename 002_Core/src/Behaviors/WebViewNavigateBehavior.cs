/*
 * Passes a WebView's navigation events to two bindable commands: NavigatingCommand before a page
 * loads and NavigatedCommand after it loads. Attaching subscribes to Navigating, Navigated and
 * BindingContextChanged on the view and keeps the view in _uiObject. The context handler copies
 * the view's BindingContext onto the behavior so both commands can bind. Detaching removes the
 * three handlers and clears the reference.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace Core.Behaviors
{
    public class WebViewNavigateBehavior : Behavior<WebView>
    {
        #region [VARIABLES]

        WebView _uiObject;

        #endregion

        #region [PROPERTIES]

        public static readonly BindableProperty NavigatingCommandProperty = BindableProperty.Create(
            nameof(NavigatingCommand),
            typeof(ICommand),
            typeof(WebViewNavigateBehavior));

        public ICommand NavigatingCommand
        {
            get { return (ICommand)GetValue(NavigatingCommandProperty); }

            set
            {
                // Unchanged values are ignored, so PropertyChanged fires only when the command
                // really changes; the NavigatedCommand setter works the same way.
                if (object.Equals(NavigatingCommand, value)) return;
                SetValue(NavigatingCommandProperty, value);
                OnPropertyChanged(nameof(NavigatingCommand));
            }
        }

        public static readonly BindableProperty NavigatedCommandProperty = BindableProperty.Create(
            nameof(NavigatedCommand),
            typeof(ICommand),
            typeof(WebViewNavigateBehavior));

        public ICommand NavigatedCommand
        {
            get { return (ICommand)GetValue(NavigatedCommandProperty); }

            set
            {
                if (object.Equals(NavigatedCommand, value)) return;
                SetValue(NavigatedCommandProperty, value);
                OnPropertyChanged(nameof(NavigatedCommand));
            }
        }
        #endregion

        #region [BASE FUNCTIONS]

        protected override void OnAttachedTo(WebView bindable)
        {
            base.OnAttachedTo(bindable);

            _uiObject = bindable;
            _uiObject.BindingContextChanged += WhenBindingContextChanged;
            _uiObject.Navigating += OnNavigating;
            _uiObject.Navigated += OnNavigated;
        }

        protected override void OnDetachingFrom(WebView bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.BindingContextChanged -= WhenBindingContextChanged;
            // Navigating and Navigated are removed through _uiObject, the view stored at attach
            // time, so these lines must run before the field is cleared.
            _uiObject.Navigating -= OnNavigating;
            _uiObject.Navigated -= OnNavigated;
            _uiObject = null;
        }

        void WhenBindingContextChanged(object sender, EventArgs args)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Behaviors do not inherit the binding context, so the WebView's context is copied
            // here to let the commands bind against the screen's view model.
            BindingContext = _uiObject.BindingContext;
        }

        void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (NavigatingCommand == null) return;
            if (!e.Url.StartsWith("http")) return;

            if (NavigatingCommand.CanExecute(e))
            {
                NavigatingCommand.Execute(e);
            }
        }

        void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Unlike OnNavigating, no URL filter applies here, so every finished navigation is
            // reported with its WebNavigatedEventArgs.
            if (NavigatedCommand == null) return;

            if (NavigatedCommand.CanExecute(e))
            {
                NavigatedCommand.Execute(e);
            }
        }

        #endregion
    }
}
