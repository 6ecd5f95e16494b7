// Stands in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity and its platform: the app's pages on the
// phone's screen (main page, modal stack), Appearing/Disappearing for the pages shown, renderers for their elements,
// and the alerts and action sheets Forms asks for (answered by the phone's user through Dialog.Press).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        Application _application;
        bool _iniciado;

        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            _application = application;
            var plataforma = new Platform(this, application);
            application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) plataforma.SetPage(application.MainPage); };
            plataforma.SetPage(application.MainPage);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_application == null) return;
            if (!_iniciado) _application.SendStart(); else _application.SendResume();
            _iniciado = true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _application?.SendSleep();
        }
    }

    /// <summary>An alert or action sheet on screen; the user answers with Press.</summary>
    public class Dialog
    {
        readonly Action<string> _resposta;
        internal Dialog(string title, string message, IEnumerable<string> buttons, Action<string> answer)
        {
            Title = title; Message = message; Buttons = buttons.Where(b => b != null).ToList(); _resposta = answer;
        }
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }

        /// <summary>Presses a button (closes the dialog; the app gets the answer on the main thread).</summary>
        public void Press(string button)
        {
            if (!Buttons.Contains(button)) throw new ArgumentException($"'{button}' is not one of: {string.Join(", ", Buttons)}");
            Platform.Current?._dialogos.Remove(this);
            MainLoop.Post(() => _resposta(button));
        }

        public override string ToString() => $"{Title}: {Message} [{string.Join("] [", Buttons)}]";
    }

    /// <summary>The screen of the running activity: the main page, the modal stack over it and the open dialogs.</summary>
    public class Platform : INavigation
    {
        public static Platform Current { get; private set; }

        readonly global::Android.Content.Context _context;
        readonly List<Page> _modais = new List<Page>();
        internal readonly List<Dialog> _dialogos = new List<Dialog>();
        List<Page> _visiveis = new List<Page>();
        readonly HashSet<Page> _observados = new HashSet<Page>(), _habilitados = new HashSet<Page>();
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> _renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        bool _atualizando, _sujo;

        internal Platform(global::Android.Content.Context context, Application application)
        {
            if (Current != null) Current.Close();
            Current = this;
            _context = context;
            application.NavigationProxy.Inner = this;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (pagina, a) =>
                Show(new Dialog(a.Title, a.Message, new[] { a.Accept, a.Cancel }, b => a.SetResult(b == a.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (pagina, a) =>
                Show(new Dialog(a.Title, null, new[] { a.Cancel, a.Destruction }.Concat(a.Buttons ?? new string[0]), a.SetResult)));
            MainLoop.Refresh = Refresh;
            MainLoop.WaitingForUser = () => _dialogos.Count > 0;
        }

        void Close()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
        }

        void Show(Dialog dialogo) => _dialogos.Add(dialogo);

        public Page Page { get; private set; }
        public IReadOnlyList<Page> ModalStack => _modais.ToList();
        public IReadOnlyList<Dialog> Dialogs => _dialogos.ToList();
        /// <summary>The pages shown, outermost first (the top modal or the main page, its flyout and detail, their current pages).</summary>
        public IReadOnlyList<Page> VisiblePages => _visiveis.ToList();

        internal void SetPage(Page page)
        {
            Page = page;
            _modais.Clear();
            if (page != null) Enable(page);
        }

        #region Modal navigation (the application's navigation proxy ends here)
        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);
        public Task PushModalAsync(Page modal, bool animated)
        {
            _modais.Add(modal);
            Enable(modal);
            Refresh();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated)
        {
            var modal = _modais.LastOrDefault();
            if (modal == null) return Task.FromResult<Page>(null);
            _modais.RemoveAt(_modais.Count - 1);
            Refresh();
            return Task.FromResult(modal);
        }

        public IReadOnlyList<Page> NavigationStack => new List<Page>();
        const string SoNavigationPage = "PushAsync is not supported globally on Android, please use a NavigationPage.";
        public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException(SoNavigationPage);
        public Task<Page> PopAsync() => throw new InvalidOperationException(SoNavigationPage);
        public Task<Page> PopAsync(bool animated) => throw new InvalidOperationException(SoNavigationPage);
        public Task PopToRootAsync() => throw new InvalidOperationException(SoNavigationPage);
        public Task PopToRootAsync(bool animated) => throw new InvalidOperationException(SoNavigationPage);
        public Task PushAsync(Page root) => throw new InvalidOperationException(SoNavigationPage);
        public Task PushAsync(Page root, bool animated) => throw new InvalidOperationException(SoNavigationPage);
        public void RemovePage(Page page) => throw new InvalidOperationException(SoNavigationPage);
        #endregion

        /// <summary>
        /// Sends Disappearing to the pages no longer shown and Appearing to the newly shown ones
        /// (after their elements got renderers). Re-entrant calls (a page that navigates while
        /// appearing) run once more after the current one.
        /// </summary>
        public void Refresh()
        {
            if (_atualizando) { _sujo = true; return; }
            _atualizando = true;
            try
            {
                do
                {
                    _sujo = false;
                    var topo = _modais.Count > 0 ? _modais[_modais.Count - 1] : Page;
                    var novos = new List<Page>();
                    Collect(topo, novos);
                    var antigos = _visiveis;
                    _visiveis = novos;
                    foreach (var p in antigos.Except(novos).Reverse()) ((IPageController)p).SendDisappearing();
                    foreach (var p in novos.Except(antigos))
                    {
                        Enable(p);
                        ((IPageController)p).SendAppearing();
                    }
                } while (_sujo);
            }
            finally { _atualizando = false; }
        }

        void Collect(Page page, List<Page> pages)
        {
            if (page == null) return;
            pages.Add(page);
            Observe(page);
            if (page is FlyoutPage flyout)
            {
                Collect(flyout.Flyout, pages);
                Collect(flyout.Detail, pages);
            }
            else if (page is IPageContainer<Page> container)
                Collect(container.CurrentPage, pages);
        }

        // Stack changes of navigation pages and detail changes of flyout pages are seen as they happen.
        void Observe(Page page)
        {
            if (!_observados.Add(page)) return;
            if (page is NavigationPage nav)
            {
                nav.Pushed += (s, e) => Refresh();
                nav.Popped += (s, e) => Refresh();
                nav.PoppedToRoot += (s, e) => Refresh();
            }
            else if (page is FlyoutPage)
                page.PropertyChanged += (s, e) => { if (e.PropertyName == "Detail" || e.PropertyName == "Flyout" || e.PropertyName == "Master") Refresh(); };
        }

        /// <summary>Gives the element and its descendants the platform: IsPlatformEnabled, and the exported renderer where one is registered.</summary>
        void Enable(Element element)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
                if (!_renderers.TryGetValue(visual, out _))
                {
                    var tipo = Registrar.Registered.GetHandlerTypeForObject(visual);
                    if (tipo != null && typeof(IVisualElementRenderer).IsAssignableFrom(tipo))
                    {
                        var renderer = (IVisualElementRenderer)Activator.CreateInstance(tipo, _context);
                        _renderers.Add(visual, renderer);
                        renderer.SetElement(visual);
                    }
                }
            }
            if (element is Page pagina && _habilitados.Add(pagina)) pagina.DescendantAdded += (s, e) => Enable(e.Element);
            foreach (var filho in ((IElementController)element).LogicalChildren.ToList()) Enable(filho);
        }

        /// <summary>The renderer made for the element, if its type has one exported.</summary>
        public static IVisualElementRenderer GetRenderer(VisualElement element) => _renderers.TryGetValue(element, out var r) ? r : null;
    }
}
