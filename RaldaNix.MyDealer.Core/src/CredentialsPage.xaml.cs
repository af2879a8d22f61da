/*
 * Code-behind of the credentials screen: hides the navigation bar, then builds its XAML.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public partial class CredentialsPage : ContentPage
    {
        public CredentialsPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
