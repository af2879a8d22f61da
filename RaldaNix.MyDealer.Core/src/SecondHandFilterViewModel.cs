using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Filter screen of the second-hand cars: the filters and their options, a price range and the
    /// chosen (filter id, option id) pairs. StockFilterViewModel changes only where it sends them.
    /// </summary>
    public class SecondHandFilterViewModel : MvxBaseViewModel
    {
        /// <summary>
        /// The price is dynamic detail 12, and so is the filter of its ranges.
        /// </summary>
        const int PriceFilterId = 12;

        /// <summary>
        /// Ids of the filters that have a chosen option.
        /// </summary>
        protected List<int> _addedFilterIds = new List<int>();

        /// <summary>
        /// The chosen (filter id, option id) pairs, as the overview receives them.
        /// </summary>
        protected List<Tuple<int, int>> _idsToAdd = new List<Tuple<int, int>>();

        List<FilterItem> _filters = new List<FilterItem>();
        List<FilterItem> _options = new List<FilterItem>();
        List<FilterItem> _priceOptions = new List<FilterItem>();
        FilterItem _selectedFilter;
        FilterItem _selectedPrice;
        readonly Dictionary<int, List<FilterItem>> _optionsByFilter = new Dictionary<int, List<FilterItem>>();
        readonly Dictionary<FilterItem, int> _filterOfOption = new Dictionary<FilterItem, int>();
        MvxCommand _applyFilterCommand;
        MvxCommand _clearAllCommand;
        MvxCommand _closeCommand;
        MvxCommand<ItemTappedEventArgs> _optionTappedCommand;

        public SecondHandFilterViewModel(IModelFacade modelFacade) : base(modelFacade)
        {
        }

        public string TextFilter => Translations.Filter;
        public string TextOptions => Translations.Options;
        public string TextApplyFilter => Translations.ApplyFilter;
        public string TextClearAll => Translations.ClearAll;
        public string TextClose => Translations.Close;

        public List<FilterItem> Filters
        {
            get { return _filters; }
            set { SetProperty(ref _filters, value); }
        }

        /// <summary>
        /// Options of the selected filter.
        /// </summary>
        public List<FilterItem> Options
        {
            get { return _options; }
            set { SetProperty(ref _options, value); }
        }

        public List<FilterItem> PriceOptions
        {
            get { return _priceOptions; }
            set { SetProperty(ref _priceOptions, value); }
        }

        public FilterItem SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                SetProperty(ref _selectedFilter, value);
                if (value != null)
                    Options = _optionsByFilter[value.Id];
            }
        }

        public FilterItem SelectedPrice
        {
            get { return _selectedPrice; }
            set { SetProperty(ref _selectedPrice, value); }
        }

        public ICommand ApplyFilterCommand => _applyFilterCommand = _applyFilterCommand ?? new MvxCommand(ApplyFilter);
        public ICommand ClearAllCommand => _clearAllCommand = _clearAllCommand ?? new MvxCommand(ClearAll);
        public ICommand CloseCommand => _closeCommand = _closeCommand ?? new MvxCommand(() => CloseModal(this));

        /// <summary>
        /// A tapped option is chosen, or no longer chosen.
        /// </summary>
        public ICommand OptionTappedCommand => _optionTappedCommand = _optionTappedCommand ?? new MvxCommand<ItemTappedEventArgs>(e => ToggleOption(e.Item as FilterItem));

        public void Init()
        {
            LoadFilters();
        }

        async void LoadFilters()
        {
            var filters = (await _modelFacade.GetFilters())?.ToList() ?? new List<Filter>();
            foreach (var filter in filters)
            {
                _optionsByFilter[filter.Id] = (filter.Options ?? new List<Filter>())
                    .Select(o => new FilterItem { Id = o.Id, Title = o.Description, PK = o.Pk }).ToList();
                foreach (var option in _optionsByFilter[filter.Id])
                    _filterOfOption[option] = filter.Id;
            }
            PriceOptions = _optionsByFilter.TryGetValue(PriceFilterId, out var prices) ? prices : new List<FilterItem>();
            Filters = filters.Where(f => f.Id != PriceFilterId)
                .Select(f => new FilterItem { Id = f.Id, Title = f.Description, PK = f.Pk }).ToList();
            SelectedFilter = Filters.FirstOrDefault();
        }

        void ToggleOption(FilterItem option)
        {
            if (option == null)
                return;

            option.Selected = !option.Selected;
            var pair = Tuple.Create(_filterOfOption[option], option.Id);
            if (option.Selected)
                _idsToAdd.Add(pair);
            else
                _idsToAdd.Remove(pair);

            _addedFilterIds = _idsToAdd.Where(p => p.Item1 != PriceFilterId).Select(p => p.Item1).Distinct().ToList();
        }

        void ClearAll()
        {
            foreach (var option in _optionsByFilter.Values.SelectMany(o => o))
                option.Selected = false;
            SelectedPrice = null;
            _idsToAdd.Clear();
            _addedFilterIds.Clear();
        }

        /// <summary>
        /// Puts the chosen price range into _idsToAdd, replacing an earlier one; true when a range
        /// is chosen.
        /// </summary>
        protected bool AddPriceFilter()
        {
            _idsToAdd.RemoveAll(p => p.Item1 == PriceFilterId);
            if (SelectedPrice == null)
                return false;

            _idsToAdd.Add(Tuple.Create(PriceFilterId, SelectedPrice.Id));
            return true;
        }

        protected virtual void ApplyFilter()
        {
            var priceFilterActive = AddPriceFilter();

            if (_addedFilterIds.Count > 0 | priceFilterActive)
            {
                // The message key must match the subscription in SecondHandViewModel.
                MessagingCenter.Send(this, Constants.MessageCenterSecondHandFiltered, _idsToAdd);
                CloseModal(this);
            }
            else
            {
                UserDialogs.Instance.Alert(Translations.FiltersEmpty);
            }
        }
    }
}
