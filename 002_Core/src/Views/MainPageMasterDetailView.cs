/*
 * Keeps one NavigationPage per page type as the detail area of a master-detail page, and reuses a
 * type's existing stack when that type is shown again. Init must run first, because it creates the
 * cache that the other methods read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.Views
{
    public class MainPageMasterDetailView : MasterDetailPage
    {
        #region Fields

        private Dictionary<Type, NavigationPage> _cacheViews;

        #endregion
        
        public void Init(Page masterView, Page detailView)
        {
            var navigation = new NavigationPage(detailView);
            _cacheViews = new Dictionary<Type, NavigationPage>();
            _cacheViews.Add(detailView.GetType(), navigation);

            Master = masterView;
            Detail = navigation;
        }

        public Page LoadPageByCache(Type type)
        {
            if (_cacheViews.ContainsKey(type))
            {
                // Returns the root of the cached stack, which is the page instance first shown for
                // this type.
                return _cacheViews[type]?.Navigation.NavigationStack.FirstOrDefault();
            }

            return null;
        }
        
        public async Task ChangeDetail(Page page)
        {
            NavigationPage newPage;
            if (!_cacheViews.ContainsKey(page.GetType()))
            {
                newPage = new NavigationPage(page);
                _cacheViews.Add(page.GetType(), newPage);
            }
            else
            {
                // The passed instance is ignored here, and the cached stack is reset to its
                // original root.
                newPage = _cacheViews[page.GetType()];
                await newPage.Navigation.PopToRootAsync();
            }

            Detail = newPage;
        }

        public void ClearCache()
        {
            // Detail keeps showing its current page; only the type lookup is emptied.
            _cacheViews.Clear();
        }
    }
}
