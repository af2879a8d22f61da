using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using System.Linq;
using System;
using System.Windows.Input;
using MvvmCross.Platform;
using MoreLinq;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Shared paged vehicle list for stock and second-hand cars: first load, filtering,
    /// pull-to-refresh and load more.
    /// </summary>
    public abstract class BaseFilterOverviewViewModel : MvxBaseViewModel
    {
        public string TextLoadMore { get { return Translations.LoadMore; } }
        public string TextNoVehiclesFound { get { return Translations.NoVehiclesFound; } }

        /// <summary>
        /// All the currebntly active filters.
        /// </summary>
        List<FilterParam> _activeFilterList;

        /// <summary>
        /// Track the current shown page.
        /// </summary>
        int _currentShownPage = 1;

        /// <summary>
        /// The title identifier.
        /// </summary>
        int _titleId;

        /// <summary>
        /// Gets or sets the item list source.
        /// </summary>
        /// <value>The source.</value>
        ObservableCollection<CarItem> _itemListSource = new ObservableCollection<CarItem>();

        public ObservableCollection<CarItem> ItemListSource
        {
            get { return _itemListSource; }
            set { base.SetProperty(ref _itemListSource, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the activity indicator is shown.
        /// </summary>
        /// <value><c>true</c> if the activity indicator is shown; otherwise, <c>false</c>.</value>
        bool _showActivityIndicator;

        public bool ShowActivityIndicator
        {
            get { return _showActivityIndicator; }
            set { SetProperty(ref _showActivityIndicator, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the load more activity indicator is shown.
        /// </summary>
        /// <value><c>true</c> if the load more activity indicator is shown; otherwise, <c>false</c>.</value>
        bool _showLoadMoreActivityIndicator;

        public bool ShowLoadMoreActivityIndicator
        {
            get { return _showLoadMoreActivityIndicator; }
            set { SetProperty(ref _showLoadMoreActivityIndicator, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RaldaNix.MyDealer.Core.StockViewModel"/> is refreshing.
        /// </summary>
        /// <value><c>true</c> if is refreshing; otherwise, <c>false</c>.</value>
        bool _isRefreshing;

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is filter active.
        /// </summary>
        /// <value><c>true</c> if this instance is filter active; otherwise, <c>false</c>.</value>
        bool _isFilterActive;

        public bool IsFilterActive
        {
            get { return _isFilterActive; }
            set { SetProperty(ref _isFilterActive, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance hide show more button.
        /// </summary>
        /// <value><c>true</c> if this instance hide show more button; otherwise, <c>false</c>.</value>
        bool _hideShowMoreButton;

        public bool HideShowMoreButton
        {
            get { return _hideShowMoreButton; }
            set { SetProperty(ref _hideShowMoreButton, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance shows the empty state.
        /// </summary>
        /// <value><c>true</c> if this instance shows the empty state; otherwise, <c>false</c>.</value>
        bool _showEmptyState;

        public bool ShowEmptyState
        {
            get { return _showEmptyState; }
            set { SetProperty(ref _showEmptyState, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RaldaNix.MyDealer.Core.StockViewModel"/> dispose children.
        /// </summary>
        /// <value><c>true</c> if dispose children; otherwise, <c>false</c>.</value>
        bool _disposeChildren;

        public bool DisposeChildren
        {
            get { return _disposeChildren; }
            set { SetProperty(ref _disposeChildren, value); }
        }

        #region Commands

        public ICommand ItemSelectedCommand
        {
            get
            {
                _itemSelectedCommand = _itemSelectedCommand ?? new MvxCommand<CarItem>(StockItemSelected);
                return _itemSelectedCommand;
            }
        }
        MvxCommand<CarItem> _itemSelectedCommand;

        public ICommand FilterCarsCommand
        {
            get
            {
                _filterCarsCommand = _filterCarsCommand ?? new MvxCommand(async () => await FilterStockCars());
                return _filterCarsCommand;
            }
        }
        MvxCommand _filterCarsCommand;

        public ICommand RefreshCommand 
        {            
            get
            {
                _refreshCommand = _refreshCommand ?? new MvxCommand(async () => await Refresh());
                return _refreshCommand;
            }          
        }
        MvxCommand _refreshCommand;

        public ICommand LoadMoreCommand
        {
            get
            {
                _loadMoreCommand = _loadMoreCommand ?? new MvxCommand(async () => await LoadMore());
                return _loadMoreCommand;
            }
        }
        MvxCommand _loadMoreCommand;

        #endregion


        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public abstract FilterType FilterType { get; }



        protected BaseFilterOverviewViewModel(IModelFacade modelFacade) : base(modelFacade)
        {
            

        }

        /// <summary>
        /// Initialize the specified titleId.
        /// </summary>
        /// <param name="titleId">Title identifier.</param>
        public void Init(int titleId)
        {
            // The title id is kept so detail screens opened from this list receive it.
            _titleId = titleId;
            SetTitle(titleId);
            // SetUpView is async void and runs on without being awaited, so the filter list is set
            // before the first fetch completes.
            SetUpView();
            // Must exist before Refresh or LoadMore read its Count.
            _activeFilterList = new List<FilterParam>();
        }

        /// <summary>
        /// Refreshs the view based on the selected filters from the filterViewmodel
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="itemList">Item list.</param>
        protected async Task RefreshView(List<Tuple<int, int>> itemList)
        {
            // Groups the (filter id, option id) pairs per filter id. Example: (1,5),(1,7),(2,3)
            // gives filter 1 with [5,7] and filter 2 with [3].
            ShowActivityIndicator = true;
            List<FilterParam> allAddedFilterModels = new List<FilterParam>();

            foreach (var addedFilter in itemList)
            {
                List<int> allAddedFilterIds = new List<int>();
                // Each pair rebuilds its whole group, so duplicates appear per filter id;
                // DistinctBy below keeps only the first for each id.
                foreach (var item in itemList.Where(x => x.Item1 == addedFilter.Item1).ToList())
                {
                    allAddedFilterIds.Add(item.Item2);
                }
                var genericFilterModel = new FilterParam(addedFilter.Item1, allAddedFilterIds);
                allAddedFilterModels.Add(genericFilterModel);
            }

            var distinctByIdList = allAddedFilterModels.DistinctBy(x => x.FilterId).ToList();

            // A new filter always restarts at offset 0.
            var vehiclePage = await FetchCarsForType(FilterType, 0, distinctByIdList);

            CheckIfPageEnds(vehiclePage);

            ItemListSource = new ObservableCollection<CarItem>(vehiclePage.Items);
            // Stored only after the fetch, so Refresh and LoadMore repeat the same filters.
            _activeFilterList = distinctByIdList;
            IsFilterActive = true;
            ShowActivityIndicator = false;
        }

        /// <summary>
        /// Setups the view.
        /// </summary>
        async void SetUpView()
        {
            ShowActivityIndicator = true;

            var initialPage = await FetchCarsForType(FilterType, 0);

            CheckIfPageEnds(initialPage);

            ItemListSource = new ObservableCollection<CarItem>(initialPage.Items);

            ShowActivityIndicator = false;
        }

        /// <summary>
        /// Stocks the item selected.
        /// </summary>
        /// <param name="car">Car.</param>
        void StockItemSelected(CarItem car)
        {
            // Other filter types open no detail screen.
            switch (FilterType)
            {
                case FilterType.Stock:
                    ShowViewModel<StockDetailViewModel>(new
                    {
                        titleId = _titleId,
                        vehicleId = car.Id
                    }, PresentationHints.BundlePresentedOnDetail());
                    break;
                case FilterType.SecondHand:
                    ShowViewModel<SecondHandDetailViewModel>(new
                    {
                        titleId = _titleId,
                        vehicleId = car.Id
                    }, PresentationHints.BundlePresentedOnDetail());
                    break;
			}
        }

        /// <summary>
        /// Filters the stock cars.
        /// </summary>
        /// <returns>The stock cars.</returns>
        async Task FilterStockCars()
        {
            // The same button opens the filter screen when no filter is active, and clears the
            // filter otherwise.
            if (!IsFilterActive)
            {
                switch (FilterType)
                {
                    case FilterType.Stock:
                        ShowModalView<StockFilterViewModel>();
                        break;
                    case FilterType.SecondHand:
                        ShowModalView<SecondHandFilterViewModel>();
                        break;
                }
            }
            else
            {
                ShowActivityIndicator = true;
                IsFilterActive = false;
                // Clearing the list makes Refresh and LoadMore fetch unfiltered again.
                _activeFilterList.Clear();
                var vehiclePageForType = await FetchCarsForType(FilterType, 0);

                CheckIfPageEnds(vehiclePageForType);

                ItemListSource = new ObservableCollection<CarItem>(vehiclePageForType.Items);
                ShowActivityIndicator = false;
            }
        }

        /// <summary>
        /// Refresh this instance.
        /// </summary>
        async Task Refresh()
        {  
            IsRefreshing = true;

            VehiclePage vehiclePageForType;

            // Refresh reloads from offset 0 and replaces the list, discarding any pages loaded
            // with load more.
            if (_activeFilterList.Count == 0)
            {
                vehiclePageForType = await FetchCarsForType(FilterType, 0);
            }
            else
            {
                vehiclePageForType = await FetchCarsForType(FilterType, 0, _activeFilterList);
            }

            CheckIfPageEnds(vehiclePageForType);

            ItemListSource = new ObservableCollection<CarItem>(vehiclePageForType.Items);
            IsRefreshing = false;
        }

        /// <summary>
        /// Loads the more.
        /// </summary>
        async Task LoadMore()
        {
            // The button is hidden at once, so it cannot start a second load while one is pending.
            HideShowMoreButton = ShowLoadMoreActivityIndicator = true;
            VehiclePage page;
            // Offset is the count of items already shown, at 18 per page: after page 2 the next
            // request starts at 36.
            var pageToShow = _currentShownPage * Constants.NumberOfSecondHandOrStockCars;

            if (_activeFilterList.Count == 0)
            {
                page = await FetchCarsForType(FilterType, pageToShow);
            }
            else
            {
                page = await FetchCarsForType(FilterType, pageToShow, _activeFilterList);
            }

            var stockCars = new List<CarItem>(ItemListSource.Concat(page.Items));

            // A new collection replaces the old one to raise a single property change.
            ItemListSource = new ObservableCollection<CarItem>(stockCars);
            ShowLoadMoreActivityIndicator = false;
            // Runs after appending, so the button reappears only if more pages remain.
            CheckIfPageEnds(page);
        }

        /// <summary>
        /// Fetchs the cars for type.
        /// </summary>
        /// <returns>The cars for type.</returns>
        async Task<VehiclePage> FetchCarsForType(FilterType filterType, int offset, List<FilterParam> filters = null)
        {
            switch (filterType)
            {
                case FilterType.Stock:
                    return await _modelFacade.FetchAllStockCars(offset, filters);

                case FilterType.SecondHand:
                    return await _modelFacade.FetchAllSecondHandCars(offset, filters);

                default:
                    // Unknown filter types yield an empty page instead of a request.
                    return VehiclePage.Empty();
            }
        }

        /// <summary>
        /// Checks if page ends.
        /// </summary>
        /// <param name="vehiclePage">Vehicle page.</param>
        void CheckIfPageEnds(VehiclePage vehiclePage)
        {
            // A null page counts as page 1.
            _currentShownPage = vehiclePage?.Currentpage ?? 1;
            // Non-short-circuit OR; vehiclePage must not be null here. No pages, or the last page
            // reached, hides the button.
            HideShowMoreButton = vehiclePage.Totalpages == 0 | _currentShownPage == vehiclePage.Totalpages;
            // The empty state shows only when there are no more pages and the page has no items.
            ShowEmptyState = HideShowMoreButton && vehiclePage?.Items?.Count == 0;
        }

    }
}
