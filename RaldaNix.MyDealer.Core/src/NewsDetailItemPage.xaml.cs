/*
 * News item view that passes its own SizeChanged events to the bound view model's
 * SizeChangedCommand through an EventToCommandBehavior. The behavior is built the first time a
 * non-null binding context arrives and is attached right away. HookEvents and UnHookEvents attach
 * and detach it for the hosting page as it appears and disappears.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{    
	public partial class NewsDetailItemPage : ContentView
	{
        EventToCommandBehavior etcb;
        public NewsDetailItemPage()
		{
            NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();

            // Tablets get a -300 top margin on the image list; other idioms get 5 left and right
            // and 0 top and bottom.
            imageListId.Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(5, -300, 5, 0) : new Thickness(5, 0);
        }

        public void HookEvents()
        {            
            // The Contains check means calls from both OnBindingContextChanged and the page's
            // OnAppearing still add the behavior only once.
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

            // The cast throws if the context is not a NewsDetailItemViewModel.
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
            // This re-enters OnBindingContextChanged, which returns at the null check.
            BindingContext = null;
        }
	}
}
