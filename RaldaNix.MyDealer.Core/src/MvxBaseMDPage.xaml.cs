/*
 * Hosts a master-detail page without a navigation bar and opens or closes its master menu when
 * MessagingCenter messages arrive from the dashboard and main-menu view models.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RaldaNix.MyDealer.Core;
using Rg.Plugins.Popup.Pages;
using MvvmCross.Forms.Presenter.Core;
using MvvmCross.Core.Views;

namespace RaldaNix.MyDealer.Core
{	
    public partial class MvxBaseMDPage : MyDealerMasterDetail
    {
        public MvxBaseMDPage()
        {
            // Keeps any containing NavigationPage from drawing its own bar above this
            // master-detail page.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Only messages whose sender is a DashboardViewModel reach this handler, so other
            // senders cannot open the menu.
            MessagingCenter.Subscribe<DashboardViewModel>(this, Constants.MessageCenterOpenMasterMenu, sender => IsPresented = true);
            MessagingCenter.Subscribe<MainMenuViewModel>(this, Constants.MessageCenterCloseMasterMenu, sender => IsPresented = false);

        }
    }
}
