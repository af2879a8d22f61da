/*
 * Shows the detail of one event. Init stores the start and end dates, sets the title and starts an
 * asynchronous fetch of the article. The fetched item is wrapped in an item view model and exposed
 * as Detail, and the activity indicator tracks the fetch. The back command clears and releases the
 * detail before closing the modal.
 */
using System;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace RaldaNix.MyDealer.Core
{
	public class EventsDetailViewModel : MvxBaseViewModel
	{
		#region ctor

		public string TextBackButton
        {
			get { return Translations.Back; }
        }

		public EventsDetailViewModel(IModelFacade modelFacade) : base(modelFacade)
		{
		}

		#endregion

		#region Private Variables
		string _startdate;
		string _endDate;

		#endregion

		#region Private Variables

		EventsDetailItemViewModel _detail;

		bool _showActivityIndicator;
		bool _disposeChildren;

		MvxCommand _backCommand;

		#endregion

		#region Properties
        public EventsDetailItemViewModel Detail
		{
			get { return _detail; }
			set { SetProperty(ref _detail, value); }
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
		#endregion

		#region Commands
		public ICommand BackCommand
		{
			get
			{
				// Created on the first get and reused on every later get.
				_backCommand = _backCommand ?? new MvxCommand(() =>
				{
					// The detail's own data is cleared before the reference is dropped, and
					// DisposeChildren then raises a change that bound views can react to.
					Detail?.ClearData();
					Detail = null;
					DisposeChildren = true;
					CloseModal(this);
				});
				return _backCommand;
			}
		}
		#endregion

		#region Init

		public void Init(int titleId, int articleId, string startDate, string endDate)
		{
			// The dates must be stored before the fetch starts, because FetchDetail copies them
			// onto the fetched item.
			_startdate = startDate;
			_endDate = endDate;
			SetTitle(titleId);
			FetchDetail(articleId);
		}
		#endregion

		#region Private
		protected override void SetBusy(bool busy)
		{
			ShowActivityIndicator = busy;
		}

        #endregion

        #region Bindings
        async void FetchDetail(int id)
		{
			try
			{
				SetBusy(true);
                // ConfigureAwait(false) lets the rest of this method, including setting Detail,
                // continue off the caller's context.
                var detailItem = await _modelFacade.FetchEventsDetail(id).ConfigureAwait(false);
                // The dates passed to Init replace whatever dates the fetched item carried.
                detailItem.StartDate = _startdate;
                detailItem.EndDate = _endDate;
                var itemViewModel = Mvx.IocConstruct<EventsDetailItemViewModel>();
				itemViewModel.SetContext(detailItem);
				Detail = itemViewModel;
				detailItem = null;
				itemViewModel = null;
				SetBusy(false);
			}
			catch (Exception)
			{
				// Any failure is swallowed, so Detail keeps its previous value, which is null on
				// first load.
				SetBusy(false);
			}
		}
		#endregion
	}
}
