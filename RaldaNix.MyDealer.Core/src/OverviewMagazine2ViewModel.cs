/*
 * Shows the news items of one title and opens a detail view for the item that is picked. Init
 * stores the title id, sets the title and starts a first fetch that shows the activity indicator.
 * The refresh command fetches again with forced set and drives only the pull-to-refresh flag, not
 * the indicator. Both fetches replace Tiles with the first 20 items from the model facade. Picking
 * an item runs the item command, which opens NewsDetailViewModel with the title and article ids,
 * and then the selection is cleared.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// News overview: the articles of the magazine, refreshed by pulling, each opening its detail.
    /// </summary>
    public class OverviewMagazine2ViewModel : MvxBaseViewModel
    {
        List<NewsItem> _tiles = new List<NewsItem>();
        /// <summary>
        /// Stays -1 until Init stores the title id, and is passed on to every detail navigation.
        /// </summary>
        int _titleId = -1;
        bool _isRefreshing;
        bool _showActivityIndicator;
        bool _disposeChildren;
        NewsItem _selectedNewsItem;
        MvxCommand<NewsItem> _itemSelectedCommand;
        MvxCommand _refreshCommand;

        public OverviewMagazine2ViewModel(IModelFacade modelFacade) : base(modelFacade)
        {
        }

        public NewsItem SelectedNewsItem
        {
            get { return _selectedNewsItem; }
            set
            {
                SetProperty(ref _selectedNewsItem, value);
                if (_selectedNewsItem == null)
                    return;

                ItemSelectedCommand?.Execute(_selectedNewsItem);
                // Resetting to null lets the same item be picked again; this nested set stops at
                // the null check above.
                SelectedNewsItem = null;
            }
        }

        public List<NewsItem> Tiles
        {
            get { return _tiles; }
            set { SetProperty(ref _tiles, value); }
        }

        public bool StartRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }

        public bool ShowActivityIndicator
        {
            get { return _showActivityIndicator; }
            set { SetProperty(ref _showActivityIndicator, value); }
        }

        public bool DisposeChildren
        {
            get { return _disposeChildren; }
            set { SetProperty(ref _disposeChildren, value); }
        }

        public ICommand ItemSelectedCommand => _itemSelectedCommand = _itemSelectedCommand ?? new MvxCommand<NewsItem>(NavigationToDetail);

        public ICommand RefreshCommand => _refreshCommand = _refreshCommand ?? new MvxCommand(OnRefresh);

        public void Init(int titleId)
        {
            _titleId = titleId;
            SetTitle(titleId);

            FetchNewsItemsOnStartup();
        }

        /// <summary>
        /// The busy state is shown here only through ShowActivityIndicator.
        /// </summary>
        protected override void SetBusy(bool busy)
        {
            ShowActivityIndicator = busy;
        }

        void NavigationToDetail(NewsItem item)
        {
            if (item != null)
            {
                ShowViewModel<NewsDetailViewModel>(new { titleId = _titleId, articleId = item.Id });
            }
        }

        async void FetchNewsItemsOnStartup()
        {
            try
            {
                await GetNewsItems(true);
            }
            catch (Exception)
            {
                // A failed startup fetch leaves Tiles as they were; the indicator is turned off
                // here because the exception skipped the SetBusy(false) in GetNewsItems.
                SetBusy(false);
            }
        }

        async Task GetNewsItems(bool showActivityIndicator, bool forced = false)
        {
            SetBusy(showActivityIndicator);
            // Asks for offset 0 and 20 items; forced is true only when the fetch comes from a pull
            // to refresh.
            Tiles = await _modelFacade.FetchNewsItems(0, 20, null, forced);
            SetBusy(false);
        }

        async void OnRefresh()
        {
            StartRefreshing = true;
            try
            {
                await GetNewsItems(false, true);
            }
            catch (Exception)
            {
            }
            finally
            {
                StartRefreshing = false;
            }
        }
    }
}
