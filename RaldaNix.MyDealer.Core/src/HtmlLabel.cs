/*
 * Subclass of CustomFontLabel that only declares a default constructor.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class HtmlLabel: CustomFontLabel
    {
        public HtmlLabel ()
        {
        }
    }
}
