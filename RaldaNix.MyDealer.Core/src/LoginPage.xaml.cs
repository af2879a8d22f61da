/*
 * Code-behind of the sign-in screen: hides the navigation bar, then builds its XAML.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
