/*
 * Subclass of the Xamarin.Forms Image that only declares a default constructor.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class ImageView: Image
    {
        public ImageView()
        {
        }
    }
}
