/*
 * Drives screen navigation for an app whose main page is a MasterDetailPage. Each view model type
 * is mapped by naming convention to a page type, built with an Autofac-resolved view model, and
 * then pushed, shown modally or swapped into the detail slot. A separate modal NavigationPage
 * holds the login flow, and while its reference is kept, PopAsync, the QR-code push and the login
 * push and pop act on it instead of the detail stack. Most public methods catch exceptions, send
 * them to the analytics plugin and return quietly, so callers get no error signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Core.Interfaces;
using Core.Plugins;
using Core.ViewModels;
using Core.Views;
using Xamarin.Forms;

namespace Core.Repositories
{
    public class NavigationRepository : INavigationRepository
    {
        /// <summary>
        /// Set by GotoLoginAsync and cleared by GoOutLoginAsync; while it is non-null the login
        /// modal counts as open and the login calls route to it.
        /// </summary>
        private NavigationPage _loginNavigation;

        /// <summary>
        /// Pushes onto the detail page's navigation. If MainPage is not a MasterDetailPage, the
        /// cast yields null and the resulting NullReferenceException is caught and tracked.
        /// </summary>
        public async Task PushAsync<TViewModel>(string titulo) where TViewModel : BaseViewModel
        {
            try
            {
                var page = ResolvePage<TViewModel>(titulo);
                // A null page means resolution failed (see ResolvePage); nothing is pushed and the
                // caller is not told.
                if(page == null) { return; }
                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        /// <summary>
        /// Same as the overload above, except the view model is set up with Init(parametros)
        /// instead of Init().
        /// </summary>
        public async Task PushAsync<TViewModel>(string titulo, Dictionary<string, string> parametros) where TViewModel : BaseViewModel
        {
            try
            {
                var page = ResolvePage<TViewModel>(titulo, parametros);
                if (page == null) { return; }
                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        public async Task PushModalAsync<TViewModel>(string titulo) where TViewModel : BaseViewModel
        {
            try
            {
                var page = ResolvePage<TViewModel>(titulo);
                if (page == null) { return; }
                // The modal gets its own NavigationPage, so it shows a navigation bar and can push
                // further pages inside the modal.
                NavigationPage newNavigationPage = new NavigationPage(page);
                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushModalAsync(newNavigationPage);
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        public async Task PushModalAsync<TViewModel>(string titulo, Dictionary<string, string> parametros) where TViewModel : BaseViewModel
        {
            try
            {
                var page = ResolvePage<TViewModel>(titulo, parametros);
                if (page == null) { return; }
                NavigationPage newNavigationPage = new NavigationPage(page);
                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushModalAsync(newNavigationPage);
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        /// <summary>
        /// Pops inside the login modal while it is open, and otherwise pops the detail stack.
        /// </summary>
        public async Task PopAsync()
        {
            if(_loginNavigation != null)
            {
                await _loginNavigation.PopAsync();
            }
            else
            {
                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Pops the topmost modal through that page's own Navigation. It does nothing when MainPage
        /// is not a MasterDetailPage or when no modal is open.
        /// </summary>
        public async Task PopModalAsync()
        {
            var masterDetailPage = Application.Current.MainPage as MasterDetailPage;
            var navigation = masterDetailPage?.Detail?.Navigation;
            if (navigation != null)
            {
                var page = navigation.ModalStack.LastOrDefault();
                if (page != null)
                {
                    await page.Navigation.PopModalAsync();
                }
            }
        }

        /// <summary>
        /// After closing the top modal, passes the view model now underneath to action, so the
        /// caller can update the screen it returns to. The top page of the detail stack is tried
        /// first, then the master page.
        /// </summary>
        public async Task PopModalAsync<TViewModel>(Action<TViewModel> action = null) where TViewModel : BaseViewModel
        {
            var masterDetail = Application.Current.MainPage as MasterDetailPage;

            await masterDetail.Detail.Navigation.PopModalAsync();
            var page = masterDetail.Detail.Navigation.NavigationStack.Last();
            // The type test is exact: a view model derived from TViewModel does not match, and
            // action is then not called for that page.
            if(page != null && page.BindingContext.GetType().Equals(typeof(TViewModel)))
            {
                action?.Invoke(page.BindingContext as TViewModel);
            }
            else if (masterDetail.Master != null && masterDetail.Master.BindingContext.GetType().Equals(typeof(TViewModel)))
            {
                action?.Invoke(masterDetail.Master.BindingContext as TViewModel);
            }
        }

        /// <summary>
        /// Puts TViewModel's page in the detail slot and closes the side menu. A page cached by
        /// MainPageMasterDetailView is reused unless apagarCacheNavegacao is true.
        /// </summary>
        public async Task ChangeDetail<TViewModel>(string titulo, bool apagarCacheNavegacao = false) where TViewModel : BaseViewModel
        {
            try
            {
                await Task.Delay(50); // Para nao fechar o F5 do navigation
                var masterDetailPage = Application.Current.MainPage as MainPageMasterDetailView;
                var pageNewType = ResolvePageType<TViewModel>();
                // If the requested page is already on top, the menu is only closed, with no reload
                // and no title change. Example: ChangeDetail<X> while X's page is on top of the
                // detail stack just hides the menu.
                if (!apagarCacheNavegacao && masterDetailPage.Detail.Navigation.NavigationStack.LastOrDefault() is Page lastPage && pageNewType == lastPage.GetType())
                {
                    masterDetailPage.IsPresented = false;
                }
                else
                {
                    Page detail = null;
                    // With apagarCacheNavegacao true the cache is never read, so a fresh page and
                    // view model are always built.
                    if (!apagarCacheNavegacao)
                    {
                        detail = masterDetailPage.LoadPageByCache(pageNewType);
                    }
                    if (detail == null)
                    {
                        detail = ResolvePage<TViewModel>(titulo);
                        if (detail == null) { return; }
                    }
                    else
                    {
                        // A reused page keeps its view model instance, which receives the new
                        // title and a Reload rather than Init.
                        if (detail.BindingContext is BaseViewModel viewModel)
                        {
                            viewModel.Title = titulo;
                            viewModel.Reload();
                        }
                    }
                    // The cache is cleared only after the new page has been built and before it is
                    // shown.
                    if (apagarCacheNavegacao)
                    {
                        masterDetailPage.ClearCache();
                    }
                    await masterDetailPage.ChangeDetail(detail);
                    await Task.Delay(50); // Para nao fechar o F5 do navigation
                    masterDetailPage.IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        /// <summary>
        /// Same flow as the overload above, with parametros handed to a freshly built view model's
        /// Init.
        /// </summary>
        public async Task ChangeDetail<TViewModel>(string titulo, Dictionary<string, string> parametros, bool apagarCacheNavegacao = false) where TViewModel : BaseViewModel
        {
            try
            {
                await Task.Delay(50); // Para nao fechar o F5 do navigation
                var masterDetailPage = Application.Current.MainPage as MainPageMasterDetailView;
                var pageNewType = ResolvePageType<TViewModel>();
                if (!apagarCacheNavegacao && masterDetailPage.Detail.Navigation.NavigationStack.LastOrDefault() is Page lastPage && pageNewType == lastPage.GetType())
                {
                    masterDetailPage.IsPresented = false;
                }
                else
                {
                    Page detail = null;
                    if (!apagarCacheNavegacao)
                    {
                        detail = masterDetailPage.LoadPageByCache(pageNewType);
                    }
                    if (detail == null)
                    {
                        detail = ResolvePage<TViewModel>(titulo, parametros);
                        if (detail == null) { return; }
                    }
                    else if (detail.BindingContext is BaseViewModel viewModel)
                    {
                        // Unlike the overload without parameters, a reused page keeps its previous
                        // title and gets no parametros; only Reload runs.
                        viewModel.Reload();
                    }
                    if (apagarCacheNavegacao)
                    {
                        masterDetailPage.ClearCache();
                    }
                    await masterDetailPage.ChangeDetail(detail);
                    await Task.Delay(50); // Para nao fechar o F5 do navigation
                    masterDetailPage.IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        /// <summary>
        /// Opens the login flow as a modal NavigationPage over the detail stack and keeps it in
        /// _loginNavigation. If LoginViewModel's page cannot be resolved, nothing opens and the
        /// field keeps its old value.
        /// </summary>
        public async Task GotoLoginAsync(Dictionary<string, string> parametros)
        {
            var page = this.ResolvePage<LoginViewModel>(string.Empty, parametros);
            if(page == null) { return; }
            _loginNavigation = new NavigationPage(page);
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushModalAsync(_loginNavigation);
        }

        /// <summary>
        /// Closes the login flow in order. The menu's view model is reloaded and awaited, then the
        /// current detail page's view model is reloaded, and only then is the modal popped, so the
        /// pages underneath are refreshed before they show again.
        /// </summary>
        public async Task GoOutLoginAsync()
        {
            var masterDetail = (Application.Current.MainPage as MasterDetailPage);
            // Returning here leaves _loginNavigation set.
            if(masterDetail == null) { return; }

            var menu = masterDetail.Master as MenuView;
            if(menu != null)
            {
                await (menu.BindingContext as MenuViewModel).Recarregar();
            }

            var navigation = (masterDetail.Detail as NavigationPage);
            if (navigation != null)
            {
                var page = navigation.CurrentPage;
                if (page != null)
                {
                    var vm = (page.BindingContext as BaseViewModel);
                    vm?.Reload();
                }
            }

            // PopModalAsync removes whichever modal is on top of the detail stack; the field is
            // cleared only after that pop completes.
            await masterDetail.Detail.Navigation.PopModalAsync();
            _loginNavigation = null;
        }

        /// <summary>
        /// Works only while the login flow is open. The page is created directly and set up with
        /// the scanner view, so no view model is resolved or bound for it.
        /// </summary>
        public async Task PushQRCodeAsync(ZXing.Net.Mobile.Forms.ZXingScannerView view)
        {
            if(_loginNavigation == null) { return; }
            var page = new LoginQRCodeView();
            page.Init(view);
            await _loginNavigation.PushAsync(page);
        }

        /// <summary>
        /// Pushes inside the login modal with an empty title. With no login flow open, the null
        /// field throws and the error is only tracked.
        /// </summary>
        public async Task LoginPushAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            try
            {
                var page = ResolvePage<TViewModel>(string.Empty);
                if(page == null) { return; }
                await _loginNavigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        /// <summary>
        /// Nothing is caught here, unlike LoginPushAsync, and GotoLoginAsync must have run first.
        /// </summary>
        public async Task LoginPopAsync()
        {
            await _loginNavigation.PopAsync();
        }

        /// <summary>
        /// Returns the view model of the detail stack's root page. It is null for an empty stack or
        /// a null binding context; a binding context that is not a BaseViewModel makes the cast
        /// throw, which is tracked and also yields null.
        /// </summary>
        public BaseViewModel GetFirstNavigationViewModel()
        {
            try
            {
                var masterDetailPage = Application.Current.MainPage as MasterDetailPage;
                var firstPage =
                    masterDetailPage.Detail.Navigation.NavigationStack.FirstOrDefault();
                return (BaseViewModel)firstPage?.BindingContext;
            }
            catch(Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds both pages first and replaces Application.MainPage only when both resolve, so a
        /// failure leaves the current main page in place.
        /// </summary>
        public void StartMasterDetailNavigation<TMasterViewModel, TDetailViewModel>(string tituloMaster, string tituloDetail)
            where TMasterViewModel : BaseViewModel
            where TDetailViewModel : BaseViewModel
        {
            try
            {
                var master = ResolvePage<TMasterViewModel>(tituloMaster);
                if (master == null) { return; }
                var detail = ResolvePage<TDetailViewModel>(tituloDetail);
                if (detail == null) { return; }

                var mainPage = new MainPageMasterDetailView();
                mainPage.Init(master, detail);

                Application.Current.MainPage = mainPage;
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        /// <summary>
        /// Reads only the detail's NavigationStack, so open modals, including the login flow, are
        /// not considered. It returns null when MainPage is not a MasterDetailPage; an empty stack
        /// makes Last throw, which is tracked and also returns null.
        /// </summary>
        public Page GetCurrentPage()
        {
            Page page = null;

            try
            {
                var masterDetail = Application.Current.MainPage as MasterDetailPage;
                if (masterDetail == null) { return page; }

                var detailPage = masterDetail.Detail;
                var navigation = detailPage?.Navigation;
                IReadOnlyList<Page> stack = navigation?.NavigationStack;
                page = stack?.Last();
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }

            return page;
        }

        /// <summary>
        /// Same lookup as GetCurrentPage, returning the top page's binding context when it is a
        /// BaseViewModel and null otherwise.
        /// </summary>
        public BaseViewModel GetCurrentViewModel()
        {
            BaseViewModel viewModel = null;

            try
            {
                var masterDetail = Application.Current.MainPage as MasterDetailPage;
                if (masterDetail == null) { return viewModel; }

                var detailPage = masterDetail.Detail;
                var navigation = detailPage?.Navigation;
                IReadOnlyList<Page> stack = navigation?.NavigationStack;
                var page = stack?.Last();
                if(page == null) { return viewModel; }

                viewModel = page?.BindingContext as BaseViewModel;
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }

            return viewModel;
        }

        /// <summary>
        /// Pages are created by convention and bound to a view model resolved from the container;
        /// returns a page without view model when resolving yields null, and null when creating or
        /// initialising them throws.
        /// </summary>
        private Page ResolvePage<TViewModel>(string titulo, Dictionary<string, string> parametros = null)
            where TViewModel : BaseViewModel
        {
            Page page = null;
            try
            {
                var pageType = ResolvePageType<TViewModel>();
                // This early return happens without tracking, when no type matches the naming
                // convention.
                if (pageType == null) { return page; }
                page = Activator.CreateInstance(pageType) as Page;
                if (page == null) { return page; }

                BaseViewModel viewModel = null;
                using (var scope = App.Container.BeginLifetimeScope())
                {
                    viewModel = scope.Resolve<TViewModel>();
                }
                if (viewModel == null) { return page; }
                // Title is assigned before Init, so Init can already read it; when parametros is
                // null the parameterless Init runs.
                viewModel.Title = titulo;
                if (parametros == null)
                {
                    viewModel.Init();
                }
                else
                {
                    viewModel.Init(parametros);
                }
                page.BindingContext = viewModel;
                // These handlers forward every Appearing and Disappearing of this page instance to
                // its view model, including when a cached page is shown again.
                page.Appearing += (sender, e) =>
                {
                    viewModel.OnAppearing();
                };
                page.Disappearing += (sender, e) =>
                {
                    viewModel.OnDisappearing();
                };
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                page = null;
            }
            return page;
        }

        /// <summary>
        /// Maps a view model type to a page type by convention: drop the last nine characters
        /// ("ViewModel".Length) of the type name, append "View" and prefix Core.Views. Example:
        /// LoginViewModel becomes Login, then Core.Views.LoginView.
        /// </summary>
        private Type ResolvePageType<TViewModel>() where TViewModel : BaseViewModel
        {
            var tamanho = "ViewModel".Length;

            var nameViewModel = typeof(TViewModel).Name;
            // The suffix is not checked, and a name shorter than nine characters makes Substring
            // throw ArgumentOutOfRangeException.
            var nameViewModelSimples = nameViewModel.Substring(0, nameViewModel.Length - tamanho);

            var namespaceGeral = "Core.Views";
            var namePageSimples = $"{nameViewModelSimples}View";
            var namePage = $"{namespaceGeral}.{namePageSimples}";

            // Without an assembly name, Type.GetType searches only the calling assembly and
            // mscorlib, and returns null when nothing matches.
            return Type.GetType(namePage);
        }

        /// <summary>
        /// Reads the menu's view model from the master page. It is null when MainPage is not a
        /// MasterDetailPage, when there is no master, or when the master's binding context is not a
        /// MenuViewModel.
        /// </summary>
        public MenuViewModel GetMenuViewModel()
        {
            MenuViewModel viewModel = null;

            try
            {
                var masterDetail = Application.Current.MainPage as MasterDetailPage;
                if (masterDetail == null) { return viewModel; }

                var page = masterDetail.Master;
                if (page == null) { return viewModel; }

                viewModel = page?.BindingContext as MenuViewModel;
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }

            return viewModel;
        }
    }
}
