/*
 * Drives a screen where the user picks dealers from a searchable list and submits them. Init loads
 * dealers through the model facade into a master list and a displayed list, and subscribes to each
 * dealer's PropertyChanged so that any dealer change re-evaluates whether Continue is enabled.
 * Search text replaces the displayed list with a filtered subset after a short debounce. Continue
 * submits the selected dealers and, on success, navigates on with the back stack cleared;
 * otherwise it shows an error alert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Xamarin.Forms;
using System.Windows.Input;
using Plugin.Settings;

namespace RaldaNix.MyDealer.Core
{
	public class DealerSelectionViewModel : MvxBaseViewModel
	{
        /// <summary>
        /// Full list as loaded; filtering, the Continue check and submission all read from it, so a
        /// dealer hidden by the search keeps counting.
        /// </summary>
        private List<Dealer> _originalDealers;

        /// <summary>
        /// The list the view shows: either the master list itself or a filtered list holding the
        /// same Dealer objects.
        /// </summary>
        private List<Dealer> _dealers;
        public List<Dealer> Dealers
		{
			get { return _dealers; }
			set { SetProperty(ref _dealers, value); }
		}

        private bool _enableContinueButton;
        public bool EnableContinueButton
		{
            get { return _enableContinueButton; }
            set { SetProperty(ref _enableContinueButton, value); }
		}

        //workaround: Xamarin forgets to clear selection in "item selected + scroll up" scenario 
        private object _selectedItem;
        public object SelectedItem 
		{
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); }
		}

        private MvxCommand _continueCommand;
        public string TextUploadDealers => Translations.Continue;
        /// <summary>
        /// Commands are created on first access and reused afterwards.
        /// </summary>
        public ICommand ContinueCommand => _continueCommand = _continueCommand ?? new MvxCommand(OnContinue);

        public string TextSearchPlaceholder => Translations.Search;
        private MvxCommand<ItemTappedEventArgs> _itemTapped;
        public ICommand ItemTappedCommand => _itemTapped = _itemTapped ?? new MvxCommand<ItemTappedEventArgs>(OnItemTapped);

        private MvxCommand<TextChangedEventArgs> _searchBarTextChanged;
        public string TextSelectDealers => Translations.SelectDealers;
        public ICommand SearchBarTextChangedCommand
        {
            get
            {
                _searchBarTextChanged = _searchBarTextChanged ?? new MvxCommand<TextChangedEventArgs>((e) =>
                {
                    FilterOnSearchText(e.NewTextValue);
                });
                return _searchBarTextChanged;
            }
		}

        #region Constructor

        public DealerSelectionViewModel(IModelFacade modelFacade) : base(modelFacade) {}

		#endregion

        #region Public methods

        public void Init()
		{
            GetListDealers();
            EnableContinueButton = false;
		}

		#endregion

        #region Private methods

		/// <summary>
		/// Runs unawaited from Init, which therefore sets EnableContinueButton to false before the
		/// dealers arrive. Old handlers are removed first so that a reload does not subscribe the
		/// same dealers twice.
		/// </summary>
		private async void GetListDealers()
		{
            SetBusy(true);
            RemoveDealerPropertyChangedHandler();
            var dealers = await _modelFacade.GetDealers();
            _originalDealers = Dealers = dealers.ToList() ?? new List<Dealer>();
            SetDealerPropertyChangedHandler();
            SetBusy(false);
		}

        private void FilterOnSearchText(string searchText)
        {            
            // Each call restarts the shared 300 ms timer, so only the text from the last keystroke
            // in that window is filtered.
            Utils.DelayedSearch(() => 
            {
                // Blank or whitespace-only text restores the full list rather than matching
                // everything.
                if (string.IsNullOrWhiteSpace(searchText))
                {
                    Dealers = _originalDealers;
                    return;
                }
                Dealers = _originalDealers?.Where(d => d.Name.ContainsIgnoreCase(searchText))?.ToList();
            });
        }
        
        private void OnItemTapped(ItemTappedEventArgs e)
		{             
            // Toggles rather than sets, so a second tap on a dealer deselects it; other item types
            // are ignored.
            if (e.Item is Dealer dealer) dealer.Selected = !dealer.Selected;
            SelectedItem = null;
		}

        private async void OnContinue()
		{
            // Collected from the master list, so selected dealers hidden by the current filter are
            // still submitted.
            var dealersToSave = _originalDealers?.Where(d => d.Selected)?.ToList();

            try
			{                
                SetBusy(true);                
                var submitted = await _modelFacade.SubmitDealers(dealersToSave);
                // Busy is cleared on both the result path and the exception path before any alert
                // or navigation.
                SetBusy(false);

                if (submitted)
                {
                    ShowViewModel<MvxBaseMDViewModel>(null, PresentationHints.BundleClearBackstack);
                }
                else
                {
                    ShowSubmitErrorAlert();
                }
			}
            catch (Exception ex)
			{
                // A thrown exception is logged and then handled like a false result.
                Mvx.Error($"-------------- Exception: {ex?.Message}\n{ex?.StackTrace}");
                SetBusy(false);
                ShowSubmitErrorAlert();
			}
		}

        void SetDealerPropertyChangedHandler()
        {
            // At load time Dealers is the master list, so every loaded dealer gets the handler.
            foreach (var dealer in Dealers)
            {
                dealer.PropertyChanged += OnDealerPropertyChanged;
            }
        }

        void RemoveDealerPropertyChangedHandler()
        {
            // Unsubscribes and then empties the currently displayed list before a load replaces
            // it.
            if (Dealers == null) return;

            foreach (var dealer in Dealers)
            {
                dealer.PropertyChanged -= OnDealerPropertyChanged;
            }
            Dealers?.Clear();
        }

        private void OnDealerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Continue stays enabled while at least one dealer is selected, including one filtered
            // out of view.
            EnableContinueButton = _originalDealers.Any(d => d.Selected);
        }

		private async void ShowSubmitErrorAlert()
		{
			// Not awaited by callers; they continue without waiting for the alert to be dismissed.
			await UserDialogs.Instance.AlertAsync(Translations.DealerUpdateFailure, Translations.Error, Translations.OK);
		}

		#endregion
	}
}
