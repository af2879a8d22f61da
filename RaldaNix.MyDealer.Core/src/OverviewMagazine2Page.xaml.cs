/*
 * Page without a back button that clears list selections right after they happen and, on disposal,
 * flags its view model to dispose its children.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public partial class OverviewMagazine2Page : ContentPage
    {
        public OverviewMagazine2Page()
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
        }

        public void Dispose()
        {
            ((OverviewMagazine2ViewModel)this.BindingContext).DisposeChildren = true;
        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises this event again with null, which this check ignores,
            // so the same row can be tapped again.
            if (e.SelectedItem != null)
                ((ListView)sender).SelectedItem = null;
        }
    }
}
