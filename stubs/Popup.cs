// Stand-in for Rg.Plugins.Popup (not served here): a popup page is a content page that the app's
// presenter shows modally.
namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : Xamarin.Forms.ContentPage
    {
    }
}
