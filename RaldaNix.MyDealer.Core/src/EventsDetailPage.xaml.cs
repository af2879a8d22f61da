using System.CodeDom.Compiler;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
    [XamlFilePath("Views\\Events\\EventsDetailPage.xaml")]
    public class EventsDetailPage : PopupPage
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private EventsDetailItemPage detail;

        public EventsDetailPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            
            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.detail.HookEvents();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.detail.UnHookEvents();
            var bindingContext = (EventsDetailViewModel)this.BindingContext;
            if (bindingContext.DisposeChildren)
            {
                this.detail.Dispose();
                this.BindingContext = null;
            }
        }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml<EventsDetailPage>(this, typeof(EventsDetailPage));               
            this.detail = NameScopeExtensions.FindByName<EventsDetailItemPage>((Element)this, "detail");
        }
    }
}
