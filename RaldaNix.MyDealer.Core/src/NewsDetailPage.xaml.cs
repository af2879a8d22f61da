/*
 * Popup page around the `detail` news view. It attaches the view's size-change behavior while
 * showing and detaches it on disappearing. When the view model's DisposeChildren is set, it also
 * releases both binding contexts.
 */
using System.CodeDom.Compiler;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
	public partial class NewsDetailPage : PopupPage
	{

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

            // The detach above runs first, so it happens even when the view is kept.
            if (((NewsDetailViewModel)BindingContext).DisposeChildren)
            {
                detail.Dispose();
                BindingContext = null;
            }
        }
	}
}
