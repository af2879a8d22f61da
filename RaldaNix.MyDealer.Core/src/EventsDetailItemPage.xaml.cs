using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
    [XamlFilePath("Views\\Events\\EventsDetailItemPage.xaml")]
    public class EventsDetailItemPage : ContentView
    {
        private EventToCommandBehavior etcb;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private StackLayout headerStack;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private UrlImage headerImage;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private StackLayout readMoreStack;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private ImageList imageListId;

        public EventsDetailItemPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            
            this.InitializeComponent();
        }

        public void HookEvents()
        {
            if (this.etcb != null && !this.Behaviors.Contains(this.etcb))
            {
                this.Behaviors.Add(this.etcb);
            }
        }

        public void UnHookEvents()
        {
            if (this.etcb != null && this.Behaviors.Contains(this.etcb))
            {
                this.Behaviors.Remove(this.etcb);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (this.BindingContext == null)
            {
                return;
            }

            this.etcb = this.etcb
                        ?? new EventToCommandBehavior
                               {
                                   Command =
                                       ((EventsDetailItemViewModel)this.BindingContext)
                                       .SizeChangedCommand,
                                   Converter =
                                       new SizeChangedEventArgsToCommandValueConverter(),
                                   EventName = "SizeChanged"
                               };
            this.HookEvents();

        }

        public void Dispose()
        {
            this.BindingContext = null;
        }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml<EventsDetailItemPage>(this, typeof(EventsDetailItemPage));               
            this.headerStack = NameScopeExtensions.FindByName<StackLayout>((Element)this, "headerStack");
            this.headerImage = NameScopeExtensions.FindByName<UrlImage>((Element)this, "headerImage");
            this.readMoreStack = NameScopeExtensions.FindByName<StackLayout>((Element)this, "readMoreStack");
            this.imageListId = NameScopeExtensions.FindByName<ImageList>((Element)this, "imageListId");
        }
    }
}
