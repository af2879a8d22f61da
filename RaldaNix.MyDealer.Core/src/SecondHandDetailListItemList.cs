/*
 * Xamarin.Forms view that lays out a list of (title, value) string pairs in a grid and rebuilds
 * the whole grid each time ItemSource is set to a collection. MakeView clears the shared grid and
 * decides from the values whether a value column is needed. It then passes each pair with its row
 * index to a phone or tablet builder, chosen by device idiom. Each value is split on ';' into
 * separate lines. A line that passes the email check is shown in blue and, when tapped, opens the
 * contact URL of the binding context.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class SecondHandDetailListItemList : ContentView
    {
        public ObservableCollection<Tuple<string, string>> ItemSource
        {
            get { return (ObservableCollection<Tuple<string, string>>)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }
        /// <summary>
        /// Only assigning a new collection leads to OnPropertyChanged and a rebuild. Adding to or
        /// removing from the current collection changes nothing on screen, because no
        /// CollectionChanged handler is attached.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty =
            BindableProperty.Create("ItemSource", typeof(ObservableCollection<Tuple<string, string>>), typeof(SecondHandItemList),
              new ObservableCollection<Tuple<string, string>>());


        /// <summary>
        /// The grid is created once and reused, and each rebuild empties its children, rows and
        /// columns before adding new ones.
        /// </summary>
        Grid _parentGrid;
        /// <summary>
        /// Both builders read this flag, so MakeView must set it before any CreateView call.
        /// </summary>
        bool _twoColumns;

        public SecondHandDetailListItemList()
        {
            _parentGrid = new Grid { BackgroundColor = Color.Transparent };
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The view is rebuilt only when ItemSource changes, not for other bindable properties.
            if (propertyName == ItemSourceProperty.PropertyName)
            {
                MakeView();
            }
        }

        void MakeView()
        {
            // A new collection is laid out anew, in one-column mode until a value shows.
            _parentGrid.Children.Clear();
            _parentGrid.ColumnDefinitions.Clear();
            _parentGrid.RowDefinitions.Clear();
            _twoColumns = false;
            // One non-empty value is enough: for pairs (A, "") and (B, "x") the flag becomes true.
            foreach (var item in ItemSource)
            {
                if (!string.IsNullOrEmpty(item.Item2))
                {
                    _twoColumns = true;
                }
            }

            // Every idiom but phone gets a second column, as CreateView gives it the tablet layout;
            // phones stack the value under the title in one column.
            if (_twoColumns && Device.Idiom != TargetIdiom.Phone)
            {
                _parentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            }
            // With the 2-star title column, titles take 2/5 of the width and values take 3/5.
            _parentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            // Index i becomes the grid row, and each builder adds one Auto-height row per pair, so
            // row definitions stay in step with indices.
            for (int i = 0; i < ItemSource.Count; i++)
            {
                CreateView(ItemSource[i], i);
            }

            // Content is set to the same grid instance on every rebuild.
            Content = _parentGrid;
        }

        void CreateView(Tuple<string, string> item, int j)
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                CreatePhoneView(item, j);
            }
            else
            {
                CreateTabletView(item, j);
            }
        }

        /// <summary>
        /// Creates the phone view.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <param name="j">The index.</param>
        void CreatePhoneView(Tuple<string, string> item, int j)
        {
            // On a phone, the title and its value lines are stacked in the single column cell of
            // row j.
            _parentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            StackLayout stackLayout = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = 0,
                Padding = 0
            };


            var titleLabel = item.Item1;
            // Item2 must not be null, because Split runs on it before the _twoColumns check. For
            // example, "a;b" gives the lines "a" and "b".
            var subtitle = item.Item2.Split(';');

            CustomFontLabel titleFontLabel = new CustomFontLabel
            {
                TextColor = Color.Black,
                Text = titleLabel,
                FontSize = 14
            };
            // When any pair has a value, titles use Colors.LightTextColor instead of black.
            if (_twoColumns)
            {
                titleFontLabel.TextColor = Colors.LightTextColor;
            }
            stackLayout.Children.Add(titleFontLabel);
            // In one-column mode the value lines are skipped, since every value there is empty.
            if (_twoColumns)
            {
                foreach (var subtitleLine in subtitle)
                {
                    Label subtitleLabel = new Label
                    {
                        TextColor = Color.Black,
                        Text = subtitleLine,
                        FontSize = 14,
                        Margin = new Thickness(20, 0, 0, 0)
                    };
                    // A tap on an email-shaped line opens the binding context's ContactUrl, not
                    // that address.
                    if (InputValidator.ValidateEmail(subtitleLine))
                    {
                        subtitleLabel.TextColor = Color.Blue;
                        var tapGestureRecognizer = new TapGestureRecognizer();
                        tapGestureRecognizer.Tapped += Contact;
                        subtitleLabel.GestureRecognizers.Add(tapGestureRecognizer);
                    }
                    stackLayout.Children.Add(subtitleLabel);
                }
            }

            // The whole stack goes into column 0 of row j.
            _parentGrid.Children.Add(stackLayout, 0, j);
        }

        /// <summary>
        /// Creates the tablet view.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <param name="j">The index.</param>
        void CreateTabletView(Tuple<string, string> item, int j)
        {
            _parentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            var titleLabel = item.Item1;
            var subtitle = item.Item2.Split(';');

            // In two-column mode the title goes in column 0 and the stacked value lines go in
            // column 1 of row j.
            if (_twoColumns)
            {
                CustomFontLabel titleFontLabel = new CustomFontLabel
                {
                    Text = titleLabel,
                    FontSize = 14
                };

                StackLayout stackLayout = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                foreach (var subtitleLine in subtitle)
                {
                    // This is the same email handling as on the phone, but without the 20-unit
                    // indent.
                    if (InputValidator.ValidateEmail(subtitleLine))
                    {
                        CustomFontLabel subtitleLabel = new CustomFontLabel
                        {
                            Text = subtitleLine,
                            TextColor = Color.Blue,
                            FontSize = 14
                        };
                        var tapGestureRecognizer = new TapGestureRecognizer();
                        tapGestureRecognizer.Tapped += Contact;
                        subtitleLabel.GestureRecognizers.Add(tapGestureRecognizer);
                        stackLayout.Children.Add(subtitleLabel);
                    }
                    else
                    {
                        CustomFontLabel subtitleLabel = new CustomFontLabel
                        {
                            TextColor = Color.Black,
                            Text = subtitleLine,
                            FontSize = 14
                        };
                        stackLayout.Children.Add(subtitleLabel);
                    }
                }
                _parentGrid.Children.Add(titleFontLabel, 0, j);
                _parentGrid.Children.Add(stackLayout, 1, j);
            }
            else
            {
                // Only the title is placed, because all values are null or empty in this mode and
                // nothing is lost.
                CustomFontLabel titleFontLabel = new CustomFontLabel
                {
                    TextColor = Color.Black,
                    Text = titleLabel,
                    FontSize = 14
                };
                _parentGrid.Children.Add(titleFontLabel, 0, j);
            }
        }

        void Contact(object sender, EventArgs e)
        {
            // Assumes the BindingContext is a CarDetail.
            string contactUrl = (BindingContext as CarDetail).ContactUrl;
            // A null or empty URL makes the tap do nothing.
            if (!string.IsNullOrEmpty(contactUrl))
            {
                // new Uri throws on a string that is not an absolute URI.
                Device.OpenUri(new Uri(contactUrl));
            }
        }
    }
}
