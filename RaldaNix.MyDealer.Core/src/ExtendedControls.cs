/*
 * Xamarin.Forms subclasses for the app's list view, master-detail page and navigation page; only
 * the list view adds anything, a bindable ScrollingEnabled flag that defaults to true.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
	public class BaseListView : ListView
	{

		#region ScrollingEnabled

		public static readonly BindableProperty ScrollingEnabledProperty
			= BindableProperty.Create(
				"ScrollingEnabledProperty",
				typeof(bool),
				typeof(BaseListView),
				true);

		public bool ScrollingEnabled
		{
			get { return (bool)GetValue(ScrollingEnabledProperty); }
			set { SetValue(ScrollingEnabledProperty, value); }
		}

		#endregion
	}

	public class MyDealerMasterDetail : MasterDetailPage
	{
	}

	public class MyDealerNavigationPage : NavigationPage
	{
		public MyDealerNavigationPage()
		{
		}

		public MyDealerNavigationPage(Page page) : base(page)
		{
		}
	}
}
