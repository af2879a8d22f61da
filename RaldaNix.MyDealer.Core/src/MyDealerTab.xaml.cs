/*
 * Content view whose layout comes from its XAML, loaded on construction.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public partial class MyDealerTab : ContentView
    {
        public MyDealerTab()
        {
            InitializeComponent();
        }
    }
}
