using System.Linq;
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Base of the app's view models: the model facade, the page title, the busy dialog and modal
    /// navigation.
    /// </summary>
    public abstract class MvxBaseViewModel : MvxViewModel
    {
        protected readonly IModelFacade _modelFacade;

        string _title;

        protected MvxBaseViewModel(IModelFacade modelFacade)
        {
            _modelFacade = modelFacade;
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Menu ids 1, 5, 6, 7 and 8 have their own translated title; any other id takes the name
        /// of its menu item.
        /// </summary>
        protected async void SetTitle(int titleId)
        {
            switch (titleId)
            {
                case 1: Title = Translations.MagazineTitle; break;
                case 5: Title = Translations.HistoryTitle; break;
                case 6: Title = Translations.StockTitle; break;
                case 7: Title = Translations.SecondHandTitle; break;
                case 8: Title = Translations.SettingsTitle; break;
                default:
                    var menuItems = await _modelFacade.GetMenuItems();
                    Title = menuItems?.FirstOrDefault(m => m.Id == titleId)?.Name ?? Title;
                    break;
            }
        }

        protected virtual void SetBusy(bool busy)
        {
            var dialogs = Mvx.Resolve<IUserDialogs>();
            if (busy)
                dialogs.ShowLoading();
            else
                dialogs.HideLoading();
        }

        /// <summary>
        /// After a sign-in: a user without preferred dealers chooses them first, the others go to
        /// the main screen.
        /// </summary>
        protected void ShowDealerSelectionOrMainScreen()
        {
            if (_modelFacade.SelectedUserDealers.IsNotNullOrEmpty())
                ShowViewModel<MvxBaseMDViewModel>(null);
            else
                ShowViewModel<DealerSelectionViewModel>();
        }

        protected void ShowModalView<TViewModel>() where TViewModel : IMvxViewModel
        {
            ChangePresentation(new MvxModalPresentationHint(typeof(TViewModel)));
        }

        protected void CloseModal(IMvxViewModel viewModel)
        {
            ChangePresentation(new MvxCloseModalPresentationHint(viewModel));
        }
    }
}
