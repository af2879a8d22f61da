/*
 * Displays one NewsItem as a white card of five stacked rows: a cropped header image, a short
 * separator bar, the creation text, the upper-cased title and the intro. Setting Item clears the
 * previous card and, for a non-null value, builds a new Grid inside the outer StackLayout kept
 * from the constructor. Sizes remembered from OnSizeAllocated set the header image's width and
 * down-sampling size when the next card is built. A later size change does not rebuild the current
 * card.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class NewsListViewCell : ContentView
    {
        #region Bindings

        /// <summary>
        /// One-way bindable property with a null default; OnPropertyChanged reacts to its changes.
        /// </summary>
        public static readonly BindableProperty ItemProperty =
           BindableProperty.Create<NewsListViewCell, NewsItem>(
             p => p.Item,
             default(NewsItem), BindingMode.OneWay);

        public NewsItem Item
        {
            get { return (NewsItem)GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); }
        }

        #endregion

        private StackLayout _parentStack;
        private Grid _parentGrid;
        /// <summary>
        /// -1 marks that no size has been allocated yet. These values reach the image as they are
        /// if Item is set before layout.
        /// </summary>
        private double _width = -1;
        private double _height = -1;
        public NewsListViewCell()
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

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The update happens only when the width changes, and height follows it. For example,
            // after (400, 600) a call with (400, 700) leaves _height at 600, while (420, 700)
            // updates both.
            if(System.Math.Abs(_width - width) > 0)
            {
                _width = width;
                _height = height;
            }
        }


        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemProperty.PropertyName)
            {
                // The old card is removed before the null check, so a null Item leaves the cell
                // blank.
                _parentStack.Children.Clear();

                if (Item != null)
                {
                    MakeView();
                }
            }
        }

        private void MakeView()
        {
            _parentGrid = new Grid()
            {
                Margin = 0,
                BackgroundColor = Color.White,
                RowSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Five rows, each sized to its content and separated by RowSpacing 10. Row indices 0
            // to 4 match the Children.Add calls below, so a sixth child needs a sixth definition.
            _parentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            _parentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            _parentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            _parentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            _parentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            // The header is 150 high on phones and 250 on other idioms, and is cropped to fill
            // that area.
            var image = new UrlImage
            {
                Aspect = Aspect.AspectFill,
                ImageUrl = Item.HeaderImage,
                Placeholder = "image_placeholder",
                HeightRequest = Device.Idiom == TargetIdiom.Phone ? 150 : 250,
                WidthRequest = _width,
                DownSampleWidth = _width,
                DownSampleHeight = _height,
                Crop = true
            };

            // A bar 150 wide and 5 high. StartAndExpand keeps it at the left instead of stretching
            // it across the card.
            var _seperatorBox = new BoxView()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 5,
                Color = Colors.SeparatorColor,
                WidthRequest = 150
            };

            var _createdOn = new CustomFontLabel
            {
                Text = Item.Created,
                TextColor = Color.Black,
                Margin = new Thickness(5, 0, 5, 5),
            };

            // ToUpper uses the current culture's casing rules.
            var _title = new CustomFontLabel
            {
                Text = Item.Title.ToUpper(),
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(5, 0),
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 25
            };

            var _intro = new CustomFontLabel
            {
                Text = Item.Intro,
                TextColor = Color.Black,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = new Thickness(5, 0, 5, 5),
            };

            // The arguments are view, column, row, so every element is in column 0, stacked top to
            // bottom in rows 0 to 4.
            _parentGrid.Children.Add(image, 0, 0);
            _parentGrid.Children.Add(_seperatorBox, 0, 1);
            _parentGrid.Children.Add(_createdOn, 0, 2);
            _parentGrid.Children.Add(_title, 0, 3);
            _parentGrid.Children.Add(_intro, 0, 4);

            _parentStack.Children.Add(_parentGrid);

            // Content is set again on each build and points at the same outer stack.
            Content = _parentStack;
        }
    }
}
