/*
 * Menu page without a navigation bar that clears each list selection as soon as it is made.
 */
using RaldaNix.MyDealer.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
    public partial class MainMenuPage : ContentPage
    {
        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection fires this handler again with a null item, which this check
            // skips.
            if (e.SelectedItem != null)
            {
                ((ListView)sender).SelectedItem = null;
            }
        }

        public MainMenuPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
