/*
 * Code-behind for a Xamarin.Forms content page whose navigation bar shows no back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
	public partial class ExternalWebViewPage : ContentPage
	{
		public ExternalWebViewPage()
		{
			Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
			InitializeComponent();
		}
	}
}
