using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public partial class CustomerValidationPage : ContentPage
    {
        public CustomerValidationPage()
        {
            // The navigation bar is hidden, as on the other sign-in pages.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
