/*
 * Extends the Xamarin.Forms WebView with bindable delegate properties for refreshing, going back
 * and going forward, plus functions that report whether back or forward navigation is possible.
 * Every property uses OneWayToSource binding, so a delegate assigned on the control flows out to
 * the bound source property, and a view model can receive and call it without holding the control
 * itself.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Core.Controls
{
    public class WebView : Xamarin.Forms.WebView
    {
        /// <summary>
        /// The default is null, so the getter returns null until something assigns the delegate,
        /// and callers must check for null before invoking it.
        /// </summary>
        public static BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(Action), typeof(WebView), null, BindingMode.OneWayToSource);

        public Action RefreshCommand
        {
            get => (Action)GetValue(RefreshCommandProperty);
            set
            {
                // Delegate equality compares target and method, so assigning an equivalent
                // delegate returns early and fires no change notification.
                if (Equals(RefreshCommand, value))
                {
                    return;
                }

                SetValue(RefreshCommandProperty, value);
                OnPropertyChanged(nameof(RefreshCommand));
            }
        }

        public static BindableProperty GoBackCommandProperty = BindableProperty.Create(nameof(GoBackCommand), typeof(Action), typeof(WebView), null, BindingMode.OneWayToSource);

        public Action GoBackCommand
        {
            get => (Action)GetValue(GoBackCommandProperty);
            set
            {
                if (Equals(GoBackCommand, value))
                {
                    return;
                }

                SetValue(GoBackCommandProperty, value);
                OnPropertyChanged(nameof(GoBackCommand));
            }
        }

        /// <summary>
        /// This is a Func&lt;bool&gt; rather than an Action so the bound source can ask whether
        /// back navigation is available, for example to enable a button; it stays null until
        /// assigned.
        /// </summary>
        public static BindableProperty CanGoBackFunctionProperty = BindableProperty.Create(nameof(CanGoBackFunction), typeof(Func<bool>), typeof(WebView), null, BindingMode.OneWayToSource);

        public Func<bool> CanGoBackFunction
        {
            get => (Func<bool>)GetValue(CanGoBackFunctionProperty);
            set
            {
                if (Equals(CanGoBackFunction, value))
                {
                    return;
                }

                SetValue(CanGoBackFunctionProperty, value);
                OnPropertyChanged(nameof(CanGoBackFunction));
            }
        }

        /// <summary>
        /// This follows the same pattern as the other properties: OneWayToSource binding, a null
        /// default, an equality guard, then SetValue and a named change notification.
        /// </summary>
        public static BindableProperty GoForwardCommandProperty = BindableProperty.Create(nameof(GoForwardCommand), typeof(Action), typeof(WebView), null, BindingMode.OneWayToSource);

        public Action GoForwardCommand
        {
            get => (Action)GetValue(GoForwardCommandProperty);
            set
            {
                if (Equals(GoForwardCommand, value))
                {
                    return;
                }

                SetValue(GoForwardCommandProperty, value);
                OnPropertyChanged(nameof(GoForwardCommand));
            }
        }

        public static BindableProperty CanGoForwardFunctionProperty = BindableProperty.Create(nameof(CanGoForwardFunction), typeof(Func<bool>), typeof(WebView), null, BindingMode.OneWayToSource);
        public Func<bool> CanGoForwardFunction
        {
            get => (Func<bool>)GetValue(CanGoForwardFunctionProperty);
            set
            {
                if (Equals(CanGoForwardFunction, value))
                {
                    return;
                }

                SetValue(CanGoForwardFunctionProperty, value);
                OnPropertyChanged(nameof(CanGoForwardFunction));
            }
        }
    }
}
