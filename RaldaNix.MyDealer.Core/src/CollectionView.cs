/*
 * Empty Xamarin.Forms View subclass that only declares a default constructor.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class CollectionView: View
    {
        public CollectionView()
        {
        }
    }
}
