using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Row of a dealer list: the dealer's name and a check box showing whether it is selected.
    /// </summary>
    public class DealerListviewCell : ViewCell
    {
        public DealerListviewCell()
        {
            var name = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            name.SetBinding(Label.TextProperty, nameof(Dealer.Name));

            var checkbox = new Image { WidthRequest = 24, HeightRequest = 24 };
            checkbox.SetBinding(Image.SourceProperty, Dealer.SelectedProperty.PropertyName, converter: new BoolToCheckboxImageConverter());

            View = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 10),
                Children = { name, checkbox }
            };
        }
    }
}
