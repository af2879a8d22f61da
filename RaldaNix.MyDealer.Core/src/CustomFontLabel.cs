/*
 * Label subclass whose only member is an empty constructor.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class CustomFontLabel : Label
    {
        public CustomFontLabel()
        {
        }
    }
}
