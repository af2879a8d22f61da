/*
 * Drives the start screen: a list of dashboard tiles loaded from the model facade, a menu button
 * and an optional sync. Init sets the title and starts the tile load, plus a sync when the stored
 * RequestSync setting asks for one. Both run at once and share the counter in SetBusy for the
 * activity indicator. Tapping a tile goes through SelectedItem to TileClickedCommand, which opens
 * the detail page for the tile's module. A finished sync refreshes all bindings and sends
 * "updateMenu" so the main menu reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quavirel.Plugin.Device;
using MvvmCross.Core.ViewModels;
using Xamarin.Forms;
using MvvmCross.Forms.Presenter.Core;
using System.Windows.Input;

namespace RaldaNix.MyDealer.Core
{
    public class DashboardViewModel : MvxBaseViewModel
    {
        public bool IsPhone => Device.Idiom == TargetIdiom.Phone;
        public bool IsTablet => !IsPhone;

        private DashboardItem _selectedItem;
        public DashboardItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                SetProperty(ref _selectedItem, value);

                // Clearing the selection below re-enters this setter with null, which stops here;
                // the reset lets the same tile be tapped again.
                if(_selectedItem == null)
                {
                    return;
                }
                TileClickedCommand?.Execute(_selectedItem);
                SelectedItem = null;
            }
        }

        private DashboardItem _tile1 = new DashboardItem();
        public DashboardItem Tile1
        {
            get { return _tile1; }
            set { SetProperty(ref _tile1, value); }
        }

        private DashboardItem _tile2 = new DashboardItem();
        public DashboardItem Tile2
        {
            get { return _tile2; }
            set { SetProperty(ref _tile2, value); }
        }

        private DashboardItem _tile3 = new DashboardItem();
        public DashboardItem Tile3
        {
            get { return _tile3; }
            set { SetProperty(ref _tile3, value); }
        }

        private DashboardItem _tile4 = new DashboardItem();
        public DashboardItem Tile4
        {
            get { return _tile4; }
            set { SetProperty(ref _tile4, value); }
        }

        private bool _menuButtonVisible = true;
        public bool MenuButtonVisible
        {
            get { return _menuButtonVisible; }
            set { SetProperty(ref _menuButtonVisible, value); }
        }

        private bool _showActivityIndicator = false;
        public bool ShowActivityIndicator
        {
            get {return _showActivityIndicator; }
            set { SetProperty(ref _showActivityIndicator, value); }
        } 

        private MvxObservableCollection<DashboardItem> _dashboardListSource;
        public MvxObservableCollection<DashboardItem> DashboardListSource
        {
            get
            {
                return _dashboardListSource;
            }
            set
            {
                SetProperty(ref _dashboardListSource, value);
            }
        }

        /// <summary>
        /// Asks the shell through MessagingCenter to open the master menu; this view model holds no
        /// reference to it.
        /// </summary>
        private MvxCommand _menuButtonCommand;
        public ICommand MenuButtonCommand
        {
            get
            {
                _menuButtonCommand = _menuButtonCommand ?? new MvxCommand(() =>
                {
                    MessagingCenter.Send(this, "OpenMasterMenu");
                });
                return _menuButtonCommand;
            }
        }

        private MvxCommand<bool> _sizeChangedCommand;
        public ICommand SizeChangedCommand
        {
            get
            {
                _sizeChangedCommand = _sizeChangedCommand ?? new MvxCommand<bool>((portrait) =>
                {
                    // The view passes whether it is in portrait; the menu button shows only then.
                    MenuButtonVisible = portrait;
                });
                return _sizeChangedCommand;
            }
        }

        private MvxCommand<DashboardItem> _tileClickedCommand;
        public ICommand TileClickedCommand
        {
            get
            {
                _tileClickedCommand = _tileClickedCommand ?? new MvxCommand<DashboardItem>(OnTileClicked);
                return _tileClickedCommand;
            }
        }

        public DashboardViewModel(IModelFacade modelFacade)
            :base(modelFacade)
        {
        }

        public void Init(int titleID)
        {
            // Title id 9 is the same id the main menu uses to open this page.
            SetTitle(9);
            GetDashboardItems();

            if (Helpers.Settings.RequestSync)
            {
                Sync();
            }
        }

        private async void GetDashboardItems()
        {
            SetBusy(true);
            // A null result becomes an empty list, so the collection is never built from null.
            var items = (await _modelFacade.GetDashboardItems())?.ToList() ?? new List<DashboardItem>();

            DashboardListSource = new MvxObservableCollection<DashboardItem>(items);
            SetBusy(false);
        }

        // Items and sync load at the same time; the indicator stops when the last one ends.
        private int _busyCount;
        protected override void SetBusy(bool busy)
        {
            // E.g. tiles +1 and sync +1 give 2; when the tiles finish it drops to 1 and the
            // indicator stays on; when the sync finishes it reaches 0 and the indicator goes off.
            _busyCount += busy ? 1 : -1;
            ShowActivityIndicator = _busyCount > 0;
        }

        private void OnTileClicked(DashboardItem tileInfo)
        {
            var item = tileInfo;
            if (item == null)
            {
                return;
            }

            // The module id picks the detail page and is passed on as its titleId, while the
            // tile's Id becomes the article or vehicle id. Other module ids do nothing.
            switch (item.ModuleId)
            {
                case 1:
                    ShowViewModel<NewsDetailViewModel>(new { titleId = 1, articleId = item.Id });
                    break;
                case 6:
                    ShowViewModel<StockDetailViewModel>(new { titleId = 6, vehicleId = item.Id },
                        PresentationHints.BundlePresentedOnDetail(true, false));
                    break;
                case 7:
                    ShowViewModel<SecondHandDetailViewModel>(new { titleId = 7, vehicleId = item.Id },
                        PresentationHints.BundlePresentedOnDetail(true, false));
                    break;
                case 15:
                    ShowViewModel<EventsDetailViewModel>(new { titleId = 15, articleId = item.Id },
                        PresentationHints.BundlePresentedOnDetail(true, false));
                    break;
                default:
                    break;
            }
        }

        async void Sync()
        {
            SetBusy(true);
            var success = await _modelFacade.Sync();
            // Only a successful sync clears the flag, so after a failure the next Init syncs
            // again.
            if (success)
            {
                Helpers.Settings.RequestSync = false;
            }
            RaiseAllPropertiesChanged();
            // MainMenuViewModel subscribes to this message and reloads its items.
            MessagingCenter.Send(this, "updateMenu");
            SetBusy(false);
        }
    }
}
