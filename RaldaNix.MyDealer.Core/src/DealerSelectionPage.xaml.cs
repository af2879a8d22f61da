/*
 * Page that hides the navigation bar when shown in a NavigationPage, then loads its XAML-defined
 * layout.
 */
using System.CodeDom.Compiler;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
	public partial class DealerSelectionPage : ContentPage
	{   
		public DealerSelectionPage()
		{
            NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
        }
	}
}
