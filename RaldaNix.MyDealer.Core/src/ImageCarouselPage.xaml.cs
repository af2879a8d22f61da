/*
 * Popup page that hides the navigation bar and runs its view model's appearing command each time
 * it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RaldaNix.MyDealer.Core;
using Rg.Plugins.Popup.Pages;
using MvvmCross.Forms.Presenter.Core;
using MvvmCross.Core.Views;

namespace RaldaNix.MyDealer.Core
{
    public partial class ImageCarouselPage : PopupPage
    {
        public ImageCarouselPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must be an ImageCarouselViewModel here; null or another type makes this
        /// method throw.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The carousel moves to the chosen image once it is shown.
            ((ImageCarouselViewModel)BindingContext).OnAppearingCommand.Execute(null);
        }
    }
}
