/*
 * Makes a text entry that uses ProximaNova-Light: by family name on iOS and, elsewhere, by the
 * file name "ProximaNova-Light.ttf".
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class MyDealerEntry : Entry
    {
        public MyDealerEntry()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                FontFamily = "ProximaNova-Light";
            }
            else
            {
                FontFamily = $"{"ProximaNova-Light"}.ttf";
            }
        }
    }
}
