/*
 * Displays one DashboardItem as a card: a cropped thumbnail with a translucent white box holding
 * the module name, title and subtitle laid over its lower part. Setting Item clears the previous
 * card and, when the new value is non-null, builds a fresh Grid inside the outer StackLayout kept
 * from the constructor. The last allocated width and height are remembered and used as the image's
 * requested width and down-sampling size the next time a card is built. A later size change does
 * not rebuild the card already shown.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class DashboardViewCell : ContentView
    {
        /// <summary>
        /// One-way bindable property with a null default; its changes are handled in
        /// OnPropertyChanged.
        /// </summary>
        public static readonly BindableProperty ItemProperty =
            BindableProperty.Create("Item", typeof (DashboardItem), typeof (DashboardViewCell), default(DashboardItem),
                BindingMode.OneWay);

        /// <summary>
        /// Created once in the constructor and reused for every item; only its children are
        /// replaced.
        /// </summary>
        private StackLayout _parentStack;
        private Grid _parentGrid;

        public DashboardItem Item
        {
            get { return (DashboardItem) GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); }
        }

        /// <summary>
        /// -1 means no size has been allocated yet; if MakeView runs before layout, these values
        /// are passed to the image as they are.
        /// </summary>
        private double _width = -1;
        private double _height = -1;

        public DashboardViewCell()
        {
            _parentStack = new StackLayout()
            {
                Margin = new Thickness(0, 5),
                Padding = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemProperty.PropertyName)
            {
                // Clearing comes before the null check, so setting Item to null leaves the cell
                // empty.
                _parentStack.Children.Clear();

                if (Item != null)
                {
                    MakeView();
                }
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The check is true whenever the width differs, and height is stored only together
            // with width. For example, after (360, 250) a call with (360, 300) keeps _height at
            // 250.
            if (System.Math.Abs(_width - width) > 0)
            {
                _width = width;
                _height = height;
            }
        }

        private void MakeView()
        {
            _parentGrid = new Grid()
            {
                Margin = new Thickness(0,0,0,10)
            };

            // Height request is 250 on phones and 400 on other idioms.
            var image = new UrlImage
            {
                Aspect = Aspect.AspectFill,
                ImageUrl = Item.Thumb,
                Placeholder = "image_placeholder",
                HeightRequest = Device.Idiom == TargetIdiom.Phone ? 250 : 400,
                WidthRequest = _width,
                DownSampleWidth = _width,
                DownSampleHeight = _height,
                Crop = true
            };

            // EndAndExpand pushes the box to the bottom of the shared grid cell, and the 25 bottom
            // margin lifts it off the edge. The 0.75 opacity lets the image show through.
            var itemStack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.White,
                Opacity = 0.75,
                Margin = new Thickness(0,0,0, 25),
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var _moduleNameLabel = new CustomFontLabel
            {
                Text = Item.ModuleName,
                TextColor = Colors.ButtonBackground,
                FontSize = 25,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(5, 0)
            };

            var _title = new CustomFontLabel
            {
                Text = Item.Title,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(5, 0)
            };

            var _subtitle = new CustomFontLabel
            {
                Text = Item.Subtitle,
                TextColor = Color.Black,
                FontSize = 15,
                Margin = new Thickness(5,0, 5, 5)
            };

            itemStack.Children.Add(_moduleNameLabel);
            itemStack.Children.Add(_title);
            itemStack.Children.Add(_subtitle);

            // Both children are added without a row or column, so they share cell (0,0) and
            // overlap. The image is added first, so it sits under the text box.
            _parentGrid.Children.Add(image);
            _parentGrid.Children.Add(itemStack);

            _parentStack.Children.Add(_parentGrid);

            // Content is reassigned on every build, pointing at the same outer stack.
            Content = _parentStack;
        }
    }
}
