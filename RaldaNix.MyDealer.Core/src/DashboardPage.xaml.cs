using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            // Only the back button is hidden. The navigation bar itself stays.
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
        }
    }
}
