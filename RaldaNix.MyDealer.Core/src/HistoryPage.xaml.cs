/*
 * Code-behind of the history screen: hides the back button, then builds its XAML.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public partial class HistoryPage : ContentPage
    {
        public HistoryPage()
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
        }
    }
}
