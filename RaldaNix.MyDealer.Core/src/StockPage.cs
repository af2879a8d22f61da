/*
 * Code-behind for a stock list page that hides its back button, and whose Dispose sets a flag on
 * its view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
	public partial class StockPage : ContentPage
	{
		public StockPage()
		{
			Xamarin.Forms.NavigationPage.SetHasBackButton (this, false);
			Xamarin.Forms.NavigationPage.SetBackButtonTitle (this, "Back");
			InitializeComponent();
		}

        public void Dispose() 
		{
			// Requires BindingContext to be a BaseFilterOverviewViewModel, because otherwise the
			// cast yields null and the next line throws.
			BaseFilterOverviewViewModel bfovm = BindingContext as BaseFilterOverviewViewModel;
			bfovm.DisposeChildren = true;
        }
	}
}
