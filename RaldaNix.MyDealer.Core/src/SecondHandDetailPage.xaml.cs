/*
 * Code-behind for a detail page that loads its XAML layout and sets the back-button title for
 * pages pushed above it. Each time the page appears, it reads ShowImagesCommand from its
 * SecondHandDetailViewModel binding context.
 */
using RaldaNix.MyDealer.Core;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public partial class SecondHandDetailPage : ContentPage
    {
        public SecondHandDetailPage()
        {
            InitializeComponent(); 
            NavigationPage.SetBackButtonTitle(this, "Back");  
        }   

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var tgr = new TapGestureRecognizer();
            tgr.Command = ((SecondHandDetailViewModel)BindingContext)?.ShowImagesCommand;
        }
    }
}
