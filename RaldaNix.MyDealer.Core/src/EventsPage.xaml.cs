/*
 * Events list page with no back button that clears a list selection as soon as it is made.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
	public partial class EventsPage : ContentPage
	{
		public EventsPage()
		{
            NavigationPage.SetHasBackButton(this, false);

			InitializeComponent();
		}

		public void Dispose()
		{
			((EventsViewModel)BindingContext).DisposeChildren = true;
		}

		void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection raises this event again with null, which this check ignores.
			if (e.SelectedItem != null)
			{
				((ListView)sender).SelectedItem = null;
			}
		}
	}
}
