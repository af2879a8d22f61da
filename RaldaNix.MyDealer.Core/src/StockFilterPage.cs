/*
 * Code-behind for a popup page without a navigation bar whose two list handlers clear each
 * selection as soon as it is made.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

namespace RaldaNix.MyDealer.Core
{
	public partial class StockFilterPage : PopupPage
	{
		public StockFilterPage()
		{
			InitializeComponent ();

			NavigationPage.SetHasNavigationBar (this, false);
		}

		void Handle_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
		{
			// Clearing the selection raises ItemSelected again with a null item, and this check
			// keeps that second call from acting.
			if(e.SelectedItem != null)
			{
				((ListView)sender).SelectedItem = null;
			}
		}

		void Handle_ItemSelected2(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
		{
			if(e.SelectedItem != null)
			{
				((ListView)sender).SelectedItem = null;
			}
		}
	}
}
