/*
 * Code-behind of the language tab view; it only builds the XAML.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public partial class LanguageTab : ContentView
    {
        public LanguageTab()
        {
            InitializeComponent();
        }
    }
}
