/*
 * A list cell that rebuilds its whole layout each time its bound event item changes. The layout is
 * a persistent outer stack holding a five-row grid with a header image, a separator bar, the date
 * range, the upper-cased title and the intro text. The size from the last layout pass is cached
 * and used to size and downsample the header image. If the item is set before the first layout
 * pass, the image gets the initial -1 values.
 */
using System;
using RaldaNix.MyDealer.Core.Models.Events;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class EventsListViewCell : ContentView
    {
        /// <summary>
        /// Setting Item through this property raises OnPropertyChanged with the name "Item", and
        /// that is where the view gets rebuilt.
        /// </summary>
        public static readonly BindableProperty ItemProperty = BindableProperty.Create("Item", typeof(EventItem), typeof(EventsListViewCell), null, BindingMode.OneWay);

        public EventItem Item
        {
            get
            {
                return (EventItem)GetValue(ItemProperty);
            }

            set
            {
                SetValue(ItemProperty, value);
            }
        }

        /// <summary>
        /// A value of -1 means no size has been allocated yet. Both fields are read only when
        /// MakeView runs.
        /// </summary>
        private double _width = -1;
        private double _height = -1;

        public EventsListViewCell()
        {
            _parentStack = new StackLayout()
            {
                Margin = new Thickness(0, 5),
                Padding = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
        }

        StackLayout _parentStack;
        Grid _parentGrid;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Only a change in width updates the cache, and the height is stored only along with
            // it. For example, 320x200 followed by 320x250 keeps a height of 200. The grid that is
            // already built is not resized.
            if (Math.Abs(_width - width) > 0)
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
                // The stack is cleared even when the new item is null, so a null item leaves the
                // cell empty.
                _parentStack.Children.Clear();
                if (Item != null)
                {
                    MakeView();
                }
            }
        }

        private void MakeView()
        {
            _parentGrid = new Grid() { Margin = 0, BackgroundColor = Color.White, RowSpacing = 10, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            _parentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            _parentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            _parentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            _parentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            _parentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            var headerImage = new UrlImage()
            {
                Aspect = Aspect.AspectFill,
                ImageUrl = Item.HeaderImage,
                Placeholder = "image_placeholder",
                HeightRequest = (Device.Idiom == TargetIdiom.Phone ? 150 : 250),
                WidthRequest = _width,
                DownSampleWidth = _width,
                DownSampleHeight = _height,
                Crop = true
            };

            var fadeOutImage = new BoxView()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 5,
                Color = Colors.SeparatorColor,
                WidthRequest = 150,
            };
            // DateTime.Parse uses the current culture and throws on a null or unparseable string.
            // Each date is shown as day, short month name, four-digit year and 24-hour time.
            var start = DateTime.Parse(Item.StartDate).ToString("dd MMM yyyy HH:mm");
            var end = DateTime.Parse(Item.EndDate).ToString("dd MMM yyyy HH:mm");
            var dateLabel = new CustomFontLabel() { Text = start + " - " + end, TextColor = Color.Black, Margin = new Thickness(5, 0, 5, 5) };
            // ToUpper throws if Title is null.
            var titleLabel = new CustomFontLabel() { Text = Item.Title.ToUpper(), TextColor = Color.Black, FontAttributes = FontAttributes.Bold, Margin = new Thickness(5, 0), LineBreakMode = LineBreakMode.WordWrap, FontSize = 25 };
            var introLabel = new CustomFontLabel() { Text = Item.Intro, TextColor = Color.Black, LineBreakMode = LineBreakMode.WordWrap, Margin = new Thickness(5, 0, 5, 5) };


            _parentGrid.Children.Add(headerImage, 0, 0);
            _parentGrid.Children.Add(fadeOutImage, 0, 1);
            _parentGrid.Children.Add(dateLabel, 0, 2);
            _parentGrid.Children.Add(titleLabel, 0, 3);
            _parentGrid.Children.Add(introLabel, 0, 4);
            _parentStack.Children.Add(_parentGrid);
            // The same stack instance is reassigned on each rebuild. Its children were already
            // cleared in OnPropertyChanged.
            Content = _parentStack;
        }
    }
}
