/*
 * Presents MvvmCross view models in Xamarin.Forms. Show loads the view model, builds its page and
 * places it as a modal popup, the master pane, a detail page, a new root, or a push on the current
 * navigation. A master-detail view model instead replaces the main page with the menu as master
 * and its root content in a fresh navigation page. ChangePresentation opens and closes modals, and
 * Back pops a modal before it pops the current stack.
 */
namespace MvvmCross.Forms.Presenter.Core {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Core.Views;
    using MvvmCross.Platform;
    using RaldaNix.MyDealer.Core;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;

    /// <summary>
    /// Shows each view model on its page, found by name (FooViewModel opens FooPage), following
    /// the presentation hints of the request.
    /// </summary>
    public class MvxFormsPagePresenter : IMvxViewPresenter
    {
        readonly Application _application;

        public MvxFormsPagePresenter(Application application)
        {
            _application = application;
        }

        public static void Register(Application application)
        {
            Mvx.RegisterSingleton<IMvxViewPresenter>(new MvxFormsPagePresenter(application));
        }

        /// <summary>
        /// This is null whenever the main page is not a master-detail page, for example during the
        /// sign-in screens.
        /// </summary>
        MasterDetailPage MasterDetail => _application.MainPage as MasterDetailPage;

        /// <summary>
        /// The navigation page new pages are pushed on: the detail's on the main screen.
        /// </summary>
        NavigationPage CurrentNavigation => MasterDetail?.Detail as NavigationPage ?? _application.MainPage as NavigationPage;

        /// <summary>
        /// The order of the branches matters. Popups go modal whatever the hints say. Master and
        /// detail hints apply only while a master-detail page is shown. Otherwise, a
        /// clear-backstack hint or the lack of a navigation page makes the page the new root.
        /// Example: BackCommand on the credentials screen sends BundleClearBackstack with no
        /// master-detail shown, so MainPage becomes a new navigation page rooted at the
        /// registration page.
        /// </summary>
        public void Show(MvxViewModelRequest request)
        {
            var viewModel = MvxViewModelLoader.LoadViewModel(request);
            if (viewModel is IMvxMasterDetailViewModel masterDetailViewModel)
            {
                ShowMasterDetail(masterDetailViewModel);
                return;
            }

            var page = CreatePage(viewModel);
            var animated = request.ShouldAnimate();
            if (page is PopupPage)
            {
                _application.MainPage.Navigation.PushModalAsync(page, animated);
            }
            else if (MasterDetail != null && request.ShouldPresentOnMaster())
            {
                MasterDetail.Master = page;
            }
            else if (MasterDetail != null && request.ShouldPresentOnDetail())
            {
                if (request.ShouldClearBackstack())
                    MasterDetail.Detail = new MyDealerNavigationPage(page);
                else
                    CurrentNavigation.PushAsync(page, animated);
                // Closes the slide-out menu after any navigation in the detail.
                MasterDetail.IsPresented = false;
            }
            else if (CurrentNavigation == null || request.ShouldClearBackstack())
            {
                _application.MainPage = new MyDealerNavigationPage(page);
            }
            else
            {
                CurrentNavigation.PushAsync(page, animated);
            }
        }

        public void ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxModalPresentationHint modal)
            {
                var page = CreatePage(MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(modal.Type, null, null)));
                _application.MainPage.Navigation.PushModalAsync(page);
            }
            else if (hint is MvxCloseModalPresentationHint close)
            {
                var modals = _application.MainPage.Navigation.ModalStack;
                // The modal is popped only if the top modal belongs to the view model being
                // closed; closing any other view model does nothing.
                if (modals.LastOrDefault()?.BindingContext == close.ViewModel)
                    _application.MainPage.Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Back: closes the modal on top, else goes back in the current navigation.
        /// </summary>
        public void Back()
        {
            var navigation = _application.MainPage.Navigation;
            if (navigation.ModalStack.Count > 0)
                navigation.PopModalAsync();
            else if (CurrentNavigation != null && CurrentNavigation.Navigation.NavigationStack.Count > 1)
                CurrentNavigation.PopAsync();
        }

        void ShowMasterDetail(IMvxMasterDetailViewModel viewModel)
        {
            var masterDetail = (MasterDetailPage)CreatePage(viewModel);
            masterDetail.Master = CreatePage(MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(MainMenuViewModel), null, null)));
            var root = CreatePage(MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(viewModel.RootContentPageViewModelType, null, null)));
            masterDetail.Detail = new MyDealerNavigationPage(root);
            _application.MainPage = masterDetail;
            // The view model is told its root page is active only after the new main page is in
            // place.
            viewModel.RootContentPageActivated();
        }

        /// <summary>
        /// The second-hand screens are shown on the stock pages.
        /// </summary>
        static readonly Dictionary<Type, Type> SharedPages = new Dictionary<Type, Type>
        {
            { typeof(SecondHandViewModel), typeof(StockPage) },
            { typeof(SecondHandFilterViewModel), typeof(StockFilterPage) }
        };

        static Page CreatePage(IMvxViewModel viewModel)
        {
            var viewModelType = viewModel.GetType();
            // The trailing "ViewModel" is swapped for "Page" in the full name and looked up in the
            // view model's assembly. For example, RaldaNix.MyDealer.Core.LoginViewModel becomes
            // RaldaNix.MyDealer.Core.LoginPage. SharedPages entries take priority, and a missing
            // page throws InvalidOperationException.
            var pageName = viewModelType.FullName.Substring(0, viewModelType.FullName.Length - "ViewModel".Length) + "Page";
            var pageType = (SharedPages.TryGetValue(viewModelType, out var shared) ? shared : viewModelType.Assembly.GetType(pageName))
                           ?? throw new InvalidOperationException($"No page {pageName} for {viewModelType.Name}");
            var page = (Page)Activator.CreateInstance(pageType);
            page.BindingContext = viewModel;
            return page;
        }
    }
}
