/*
 * Content page built from its XAML, with the navigation bar hidden before loading.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public partial class RegisterPage : ContentPage
    {
        public RegisterPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
