/*
 * Supplies the side menu's entries and opens the page for the one chosen. The constructor loads
 * the items from the model facade sorted by Weight, and reloads them whenever DashboardViewModel
 * or SettingsViewModel sends "updateMenu". Choosing an item closes the master menu. Items without
 * a Url open a built-in page picked by Id; items with one open an external web view with content
 * fetched through WebService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quavirel.Plugin.Device;
using MvvmCross.Core.ViewModels;
using Xamarin.Forms;
using MvvmCross.Forms.Presenter.Core;

namespace RaldaNix.MyDealer.Core
{
    public class MainMenuViewModel : MvxViewModel
    {
        public string TextBMW => Translations.BMW;
        public string TextMenu => Translations.Menu;

        readonly IModelFacade _modelFacade;
        readonly IWebService _webService;

        private List<MenuItem> _menuItems;
        public List<MenuItem> MenuItems
        {
            get { return _menuItems; }
            set
            {
                SetProperty(ref _menuItems, value);
            }
        }

        private MenuItem _selectedItem;

        public MenuItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                var changed = SetProperty(ref _selectedItem, value);
                // Since the selection is never reset, choosing the item that is already selected
                // causes no navigation; null is ignored.
                if (changed && _selectedItem != null)
                {
                    OnItemSelected(_selectedItem);
                }
            }
        }
               
        public MainMenuViewModel(IModelFacade modelFacade)
        {
            _modelFacade = modelFacade;
            _webService = new WebService();
            MessagingCenter.Subscribe<DashboardViewModel>(this, "updateMenu", (DashboardViewModel sender) =>
                 {
                     SetupMenu();
                 });
            MessagingCenter.Subscribe<SettingsViewModel>(this, "updateMenu", (SettingsViewModel sender) =>
                {
                     SetupMenu();
                });
            // Starts with an empty list so bindings have something before the asynchronous load
            // ends.
            MenuItems = new List<MenuItem>();
            SetupMenu();

        }

        async void SetupMenu()
        {
            try
            {
                var menuItems = await _modelFacade.GetMenuItems();
                // Lower Weight comes first; a null result gives an empty menu, and a failed load
                // keeps the previous items.
                MenuItems = menuItems?.OrderBy(m => m.Weight).ToList() ?? new List<MenuItem>();
            }
            catch (Exception)
            {
            }
        }

        async void OnItemSelected(MenuItem item)
        {
            // Sent first, so the menu closes for both kinds of item.
            MessagingCenter.Send(this, "CloseMasterMenu");
            if (string.IsNullOrEmpty(item.Url))
            {
                // Each id maps to one page and is passed on as its titleId, e.g. id 5 opens
                // HistoryViewModel with titleId 5. Unknown ids only close the menu.
                switch (item.Id)
                {
                    case 1:
                        ShowViewModel<OverviewMagazine2ViewModel>(new { titleId = item.Id },
                            PresentationHints.BundlePresentedOnDetail(false, true));
                        break;
                    case 5:
                        ShowViewModel<HistoryViewModel>(new { titleId = item.Id },
                            PresentationHints.BundlePresentedOnDetail(false, true));
                        break;
                    case 6:
                        ShowViewModel<StockViewModel>(new { titleId = item.Id },
                            PresentationHints.BundlePresentedOnDetail(false, true));
                        break;
                    case 7:
                        ShowViewModel<SecondHandViewModel>(new { titleId = item.Id },
                            PresentationHints.BundlePresentedOnDetail(false, true));
                        break;
                    case 8:
                        ShowViewModel<SettingsViewModel>(new { titleId = item.Id },
                            PresentationHints.BundlePresentedOnDetail(false, true));
                        break;
                    case 9:
                        ShowViewModel<DashboardViewModel>(new { titleId = item.Id },
                            PresentationHints.BundlePresentedOnDetail(false, true));
                        break;
                    case 2:
                        ShowViewModel<EventsViewModel>(new { titleId = item.Id },
                            PresentationHints.BundlePresentedOnDetail(false, true));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // The page is fetched with the token without blocking the UI thread; a failed
                // fetch leaves the user where they are, as a failed menu load does.
                try
                {
                    // pageTitle comes from the item's Name; the fetched content, not the URL, is
                    // passed as webViewSource.
                    ShowViewModel<ExternalWebViewViewModel>(new { webViewSource = await _webService.FetchExternalUrlWithAuthHeader(item.Url), pageTitle = item.Name },
                        PresentationHints.BundlePresentedOnDetail(false, false));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
