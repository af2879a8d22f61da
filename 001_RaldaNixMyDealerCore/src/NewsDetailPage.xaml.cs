using System.CodeDom.Compiler;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
	[XamlFilePath("RaldaNix_MyDealer_Xamarin/Views/Magazine/NewsDetailPage.xaml")]
	public partial class NewsDetailPage : PopupPage
	{
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private NewsDetailItemPage detail;

		public NewsDetailPage()
		{
            NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            detail.HookEvents();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            detail.UnHookEvents();

            if (((NewsDetailViewModel)BindingContext).DisposeChildren)
            {
                detail.Dispose();
                BindingContext = null;
            }
        }
	}
}
