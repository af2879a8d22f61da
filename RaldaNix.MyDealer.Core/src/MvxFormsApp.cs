using RaldaNix.MyDealer.Core.Helpers;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// The Forms application: the shared resources the pages name, and whether the app is open,
    /// which the push listener reads.
    /// </summary>
    public class MvxFormsApp : Application
    {
        public MvxFormsApp()
        {
            Resources = new ResourceDictionary
            {
                { "Separator_StackLayout_Padding", new Thickness(10, 5) },
                { "Font_Regular", Constants.FontFamily },
                { "Primary_BlueGrey", Colors.LightTextColor },
                { "Events_Title_Label_Color", Colors.Blue },
                { "Events_Title_Label_FontSize", 18.0 },
                { "Events_Date_Label_FontSize", 12.0 },
                { "Events_ShortDescription_Label_FontSize", 14.0 }
            };
        }

        protected override void OnStart()
        {
            Settings.AppIsOpened = true;
        }

        protected override void OnResume()
        {
            Settings.AppIsOpened = true;
        }

        protected override void OnSleep()
        {
            Settings.AppIsOpened = false;
        }
    }
}
