/*
 * Pages are reached only through view model types, so callers name a TViewModel and a title
 * instead of building pages. The overloads that take parametros also pass string key/value pairs
 * for the target. Login has its own push and pop. StartMasterDetailNavigation sets up the
 * menu-plus-detail layout that ChangeDetail and GetMenuViewModel work with.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.ViewModels;
using Xamarin.Forms;

namespace Core.Interfaces
{
    /// <summary>
    /// Navigation by view model: the page is Core.Views.&lt;Name&gt;View for &lt;Name&gt;ViewModel.
    /// </summary>
    public interface INavigationRepository
    {
        Task PushAsync<TViewModel>(string titulo) where TViewModel : BaseViewModel;
        Task PushAsync<TViewModel>(string titulo, Dictionary<string, string> parametros) where TViewModel : BaseViewModel;
        Task PushModalAsync<TViewModel>(string titulo) where TViewModel : BaseViewModel;
        Task PushModalAsync<TViewModel>(string titulo, Dictionary<string, string> parametros) where TViewModel : BaseViewModel;
        Task PopAsync();
        Task PopModalAsync();
        /// <summary>
        /// Closes the top modal page. The optional action receives a TViewModel.
        /// </summary>
        Task PopModalAsync<TViewModel>(Action<TViewModel> action = null) where TViewModel : BaseViewModel;
        /// <summary>
        /// apagarCacheNavegacao is false by default and asks for the navigation cache to be cleared
        /// when the detail changes.
        /// </summary>
        Task ChangeDetail<TViewModel>(string titulo, bool apagarCacheNavegacao = false) where TViewModel : BaseViewModel;
        Task ChangeDetail<TViewModel>(string titulo, Dictionary<string, string> parametros, bool apagarCacheNavegacao = false) where TViewModel : BaseViewModel;
        Task GotoLoginAsync(Dictionary<string, string> parametros);
        Task GoOutLoginAsync();
        Task PushQRCodeAsync(ZXing.Net.Mobile.Forms.ZXingScannerView view);
        Task LoginPushAsync<TViewModel>() where TViewModel : BaseViewModel;
        Task LoginPopAsync();
        BaseViewModel GetFirstNavigationViewModel();
        BaseViewModel GetCurrentViewModel();
        MenuViewModel GetMenuViewModel();
        Page GetCurrentPage();
        /// <summary>
        /// Takes a separate view model type and title for the master and for the detail.
        /// </summary>
        void StartMasterDetailNavigation<TMasterViewModel, TDetailViewModel>(string tituloMaster, string tituloDetail)
            where TMasterViewModel : BaseViewModel
            where TDetailViewModel : BaseViewModel;
    }
}
