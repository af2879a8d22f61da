/*
 * Code-behind for a stock detail page that sets its back button title and, each time the page
 * appears, reads the ShowImagesCommand of its view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
	public partial class StockDetailPage : ContentPage
	{
		public StockDetailPage()
		{
			InitializeComponent();

			Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "Back");
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// The as cast yields null when BindingContext is unset or of another type, and the ?.
			// below then leaves Command null.
			StockDetailViewModel viewmodel = BindingContext as StockDetailViewModel;

			TapGestureRecognizer t = new TapGestureRecognizer();
			t.Command = viewmodel?.ShowImagesCommand;
		}
	}
}
