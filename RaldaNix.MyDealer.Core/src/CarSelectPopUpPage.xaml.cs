/*
 * Code-behind for a popup page; the constructor only loads the page's XAML layout through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RaldaNix.MyDealer.Core;
using Rg.Plugins.Popup.Pages;
using MvvmCross.Forms.Presenter.Core;
using MvvmCross.Core.Views;

namespace RaldaNix.MyDealer.Core
{
	public partial class CarSelectPopUpPage : PopupPage
	{
		public CarSelectPopUpPage()
		{
			InitializeComponent();
		}
    }
}
