/*
 * Loads event items into Tiles and opens a detail view when one is selected. Init records the
 * title id and starts the first load with the activity indicator. The refresh command forces a
 * reload and drives StartRefreshing instead. Both paths go through GetEventItems, and failures are
 * swallowed, so Tiles keeps its previous list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using RaldaNix.MyDealer.Core.Models.Events;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Xamarin.Forms;


namespace RaldaNix.MyDealer.Core
{
	public class EventsViewModel : MvxBaseViewModel
	{
		#region ctor
				
		public EventsViewModel(IModelFacade modelFacade) : base(modelFacade)
		{

		}

		#endregion

		#region Private Variables

		List<EventItem> _tiles = new List<EventItem>();

		/// <summary>
		/// Stays -1 until Init runs, and is forwarded to the detail view on navigation.
		/// </summary>
		int _titleId = -1;

		bool _isRefreshing;
		bool _showActivityIndicator;
		bool _disposeChildren;

		EventItem _selectedEventsItem;

		MvxCommand<EventItem> _itemSelectedCommand;
		MvxCommand _refreshCommand;

		#endregion

		#region Properties

		public EventItem SelectedEventsItem
		{
			get { return _selectedEventsItem; }
			set
			{
				// The selection acts as a one-shot trigger: the command runs, then resetting to
				// null re-enters this setter and stops at the null check.
				SetProperty(ref _selectedEventsItem, value);
				if (_selectedEventsItem == null)
					return;

				ItemSelectedCommand?.Execute(_selectedEventsItem);

				SelectedEventsItem = null;
			}
		}

		public List<EventItem> Tiles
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

		public bool IsTablet
        {
			get { return Device.Idiom == TargetIdiom.Tablet; }
        }
		#endregion

		#region Commands

		public ICommand ItemSelectedCommand
		{
			get
			{
				_itemSelectedCommand = _itemSelectedCommand ?? new MvxCommand<EventItem>(NavigationToDetail);
				return _itemSelectedCommand;
			}
		}

		public ICommand RefreshCommand
		{
			get
			{
				_refreshCommand = _refreshCommand ?? new MvxCommand(OnRefresh);
				return _refreshCommand;
			}
		}

		
		
		#endregion

		#region Init
		
		public void Init(int titleId)
		{
			_titleId = titleId;
			SetTitle(titleId);

			FetchEventItemsOnStartup();
		}
		
		#endregion

		#region Private

		protected override void SetBusy(bool busy)
		{
			ShowActivityIndicator = busy;
		}

		void NavigationToDetail(EventItem item)
		{
			var eventItem = item;
			if (eventItem != null)
			{
				// MvvmCross matches these property names to the parameters of
				// EventsDetailViewModel.Init, so the names must stay in step with that method.
				ShowViewModel<EventsDetailViewModel>(new { titleId = _titleId , articleId = eventItem.Id, startDate = eventItem.StartDate, endDate = eventItem.EndDate });
			}
		}

		#endregion

		#region Bindings

		/// <summary>
		/// Load failures are swallowed here, so Tiles keeps its previous list, and the busy
		/// indicator stops.
		/// </summary>
		async void FetchEventItemsOnStartup()
		{
			try
			{
				await GetEventItems(true);
			}
			catch (Exception)
			{
				SetBusy(false);
			}
		}

		/// <summary>
		/// The fetch always uses the fixed arguments 0, 20 and null. If it throws, SetBusy(false)
		/// here is skipped, and the caller's catch must reset the indicator.
		/// </summary>
		async Task GetEventItems(bool showAcitivityIndicator, bool forced = false)
		{
			SetBusy(showAcitivityIndicator);
			// After ConfigureAwait(false), Tiles and the busy state may be set off the UI context.
			var items = await _modelFacade.FetchEventsItems(0, 20, null, forced).ConfigureAwait(false);
			Tiles = items;
			SetBusy(false);
		}

		/// <summary>
		/// Refresh forces a reload without the activity indicator, and the finally block resets
		/// StartRefreshing even when the load fails.
		/// </summary>
		async void OnRefresh()
		{
			StartRefreshing = true;
			try
			{
				await GetEventItems(false, true);
			}
			catch (Exception)
			{
			}
			finally
			{
				StartRefreshing = false;
			}
		}


        #endregion
    }
}
