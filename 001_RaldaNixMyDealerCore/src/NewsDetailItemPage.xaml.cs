using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{    
	[XamlFilePath("RaldaNix_MyDealer_Xamarin/Views/Magazine/NewsDetailItemPage.xaml")]
	public partial class NewsDetailItemPage : ContentView
	{
        EventToCommandBehavior etcb;
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private ScrollView svContent;
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private UrlImage headerImage;
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private StackLayout readMoreStack;
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private NonScrollableWebView wvContent;
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private ImageList imageListId;
        public NewsDetailItemPage()
		{
            NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();

            imageListId.Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(5, -300, 5, 0) : new Thickness(5, 0);
        }

        public void HookEvents()
        {            
            if (etcb != null && !Behaviors.Contains(etcb))
            {
                Behaviors.Add(etcb);
            }
        }

        public void UnHookEvents()
        {            
            if (etcb != null && Behaviors.Contains(etcb))
            {
                Behaviors.Remove(etcb);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext == null) return;

            etcb = etcb ?? new EventToCommandBehavior
            {
                Command = ((NewsDetailItemViewModel)BindingContext).SizeChangedCommand,
                Converter = new SizeChangedEventArgsToCommandValueConverter(),
                EventName = "SizeChanged"
            };            

            HookEvents();
        }

        public void Dispose()
        {
            BindingContext = null;
        }
	}
}
