using System.CodeDom.Compiler;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
	[XamlFilePath("RaldaNix_MyDealer_Xamarin/Views/LoginFlow/DealerSelectionPage.xaml")]
	public partial class DealerSelectionPage : ContentPage
	{   
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private Image imgBackground;
		public DealerSelectionPage()
		{
            NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
        }
	}
}
