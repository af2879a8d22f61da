/*
 * Builds a grid of tappable car cards from a bound collection of CarItem, with one column on
 * phones and three on any other idiom. The whole layout is rebuilt when the allocated width
 * changes, or when ItemSource is replaced once a width is known. Each rebuild discards the
 * previous grid and cards. Cards are kept in _uiItems in the same order as ItemSource, so a tap is
 * mapped back to its item by index and passed to ItemSelectedCommand. ParseDetails fills the
 * shared _price and _details fields just before each card reads them, and setting Disposeable
 * forwards the value to the card images.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace RaldaNix.MyDealer.Core
{
    public class SecondHandItemList : ContentView
    {
        #region Fields
        /// <summary>
        /// Outer grid that holds every card; it is replaced by Clear on each rebuild and stays null
        /// until the first build.
        /// </summary>
        private Grid _parentGrid;
        /// <summary>
        /// Card grids in build order, parallel to ItemSource indices; the tap handler relies on
        /// this alignment.
        /// </summary>
        private List<View> _uiItems;
        
        /// <summary>
        /// A single recognizer is attached to every card, so the tapped card is identified only by
        /// the sender.
        /// </summary>
        private readonly TapGestureRecognizer _tgrItemClicked;
        /// <summary>
        /// Fixed at construction: 1 on a phone, otherwise 3.
        /// </summary>
        private readonly int _numberOfColumns;
        /// <summary>
        /// Scratch output of ParseDetails, overwritten for each item and read by the card builder
        /// immediately afterwards.
        /// </summary>
        private String _price;
        private StringBuilder _details;
        private bool _disposeable;
        #endregion

        #region Properties
      
        public ObservableCollection<CarItem> ItemSource
        {
            get { return (ObservableCollection<CarItem>)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }
       
        public ICommand ItemSelectedCommand
        {
            get { return (ICommand)GetValue(ItemSelectedCommandProperty); }
            set { SetValue(ItemSelectedCommandProperty, value); }
        }
       
        public bool Disposeable
        {
            get { return (bool)GetValue(DisposeableProperty); }
            set { SetValue(DisposeableProperty, value); }
        }
       
        public bool IsPhone => Device.Idiom == TargetIdiom.Phone;
        
        /// <summary>
        /// Subtracts the 8-unit outer margin on both sides and, with several columns, the 8-unit
        /// spacing between them; for example 800 - (16 + 2 * 8) = 768, which is the combined width
        /// of all columns.
        /// </summary>
        public double ElementWidth => IsPhone ? _width - 16 : _width - (16 + (_numberOfColumns - 1) * 8);

        /// <summary>
        /// A phone card 384 wide is 128 high; on a tablet 768 / 3 = 256 per column gives 2 * 768 /
        /// 9 ≈ 170.67, two thirds of a column.
        /// </summary>
        public double ElementHeight => IsPhone ? ElementWidth / 3 : 2.0 * ElementWidth / (3 * _numberOfColumns);
        #endregion

        #region Static Fields
      
        /// <summary>
        /// The default collection instance is shared by every control that never sets ItemSource.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(nameof(ItemSource), typeof(ObservableCollection<CarItem>), typeof(SecondHandItemList), new ObservableCollection<CarItem>(), BindingMode.TwoWay);
        
        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(SecondHandItemList), null, BindingMode.TwoWay);
        
        public static readonly BindableProperty DisposeableProperty = BindableProperty.Create(nameof(Disposeable), typeof(bool), typeof(SecondHandItemList), false, BindingMode.TwoWay);
        #endregion

        /// <summary>
        /// Stays -1 until the first OnSizeAllocated; OnPropertyChanged checks it before building.
        /// </summary>
        private double _width = -1;

        public SecondHandItemList()
        {
            _numberOfColumns = IsPhone ? 1 : 3;
            _uiItems = new List<View>();
            _tgrItemClicked = new TapGestureRecognizer();
            _tgrItemClicked.Tapped += TgrItemClickedTapped;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only assigning a new collection reaches this point; adding to or removing from the
            // current collection does not trigger a rebuild here.
            if (propertyName == ItemSourceProperty.PropertyName && _width>0)
            {
                MakeView();
            }
            // Runs for both true and false, passing the new value to the images.
            if (propertyName == DisposeableProperty.PropertyName)
            {
                Dispose();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Only a width change rebuilds; a change in height alone keeps the existing cards.
            if (Math.Abs(_width - width) > 0)
            {
                _width = width;
                MakeView();
            }
        }

        /// <summary>
        /// Finds the tapped card's index in _uiItems and uses the item at that index; if no card
        /// matches, the command receives null.
        /// </summary>
        private void TgrItemClickedTapped(object sender, EventArgs e)
        {
            CarItem selectedItem = null;
            var senderGrid = (Grid)sender;

            for (int i = 0; i < _uiItems.Count; i++)
            {
                if (_uiItems[i] == senderGrid)
                {
                    selectedItem = ItemSource[i];
                }
            }

            ItemSelectedCommand?.Execute(selectedItem);
        }

        /// <summary>
        /// Joins non-null Details values with ", " and the non-Price DynamicDetails values with ",
        /// ". For example, "A", null and "B" give "A, B, ", which the builders later trim to "A,
        /// B".
        /// </summary>
        private void ParseDetails(CarItem item)
        {
            _details = new StringBuilder();
            _price = string.Empty;
            foreach (var detail in item.Details)
            {
                if(detail.Value != null)
                {
                    _details.Append($"{detail.Value}, ");
                }
            }
            foreach (var detail in item.DynamicDetails)
            {
                if (detail.Value != null)
                {
                    // If several entries have this Id, the last non-null one wins.
                    if (detail.Id == 12) //Price
                    {
                        _price = detail.Value;
                    }
                    else
                    {
                        _details.Append($"{detail.Value},  ");
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the old cards from the previous grid and creates a fresh grid with one equal
        /// star column per configured column.
        /// </summary>
        private void Clear()
        {
            _uiItems.Clear();
            _parentGrid?.Children.Clear();
            _parentGrid = new Grid { Margin = new Thickness(8), ColumnSpacing = 8 };
            for (int i = 0; i < _numberOfColumns; i++)
            {
                _parentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
        }

        private void MakeView()
        {
            if (IsPhone)
            {
                MakePhoneView();
            }
            else
            {
                MakeTabletView();
            }
        }

        /// <summary>
        /// Sets Disposeable on the images of the currently built cards.
        /// </summary>
        private void Dispose()
        {
            // Before the first size allocation nothing is built yet.
            if (_parentGrid == null)
                return;
            // Only direct children of each card are checked; the image is a direct child in both
            // layouts, while the labels sit inside a StackLayout.
            foreach (Grid g in _uiItems)
                foreach (var v in g.Children)
                {
                    if(v is UrlImage)
                        ((UrlImage)v).Disposeable = Disposeable;
                }
            // This collection holds the same card grids that are added to _uiItems, so the cast to
            // Grid holds for every child.
            foreach (Grid g in _parentGrid.Children)
                foreach (var v in g.Children)
                {
                    if (v is UrlImage)
                        ((UrlImage)v).Disposeable = Disposeable;
                }
        }

        /// <summary>
        /// Adds one fixed-height row per item and places item i in row i; an empty ItemSource
        /// produces a grid with no rows.
        /// </summary>
        private void MakePhoneView()
        {
            Clear();
            for (int i = 0; i < ItemSource.Count; i++)
            {
                _parentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(ElementHeight) });
            }

            for (int i = 0; i < ItemSource.Count; i++)
            {
                CreatePhoneView(ItemSource[i], i);
            }
            // Assigning Content swaps the newly built grid in for the previously displayed one.
            Content = _parentGrid;
        }

        /// <summary>
        /// Builds a two-column card whose image and text swap sides on alternate rows: j = 0 puts
        /// the image on the left and text on the right, and j = 1 reverses them.
        /// </summary>
        private void CreatePhoneView(CarItem item, int j)
        {
            ParseDetails(item);
            var img = new UrlImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = ElementHeight,
                ImageUrl = item.Image,
                Placeholder = "image_placeholder"
            };
            var infoGrid = new StackLayout
            {
                Spacing = 0
            };

            var lblDescription = new CustomFontLabel
            {
                Text = item.Description,
                TextColor = Colors.Blue,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Margin = new Thickness(5, 10, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
            };

            var lblDetails = new CustomFontLabel
            {
                Text = _details.ToString().TrimEnd(' ').TrimEnd(','),
                FontSize = 11,
                Margin = new Thickness(5, 5, 0, 5),
                TextColor = Color.Black,
            };

            var lblPrice = new CustomFontLabel
            {
                Text = _price,
                TextColor = Colors.PriceTextColor,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Margin = new Thickness(5, 5, 0, 5)
            };

            infoGrid.Children.Add(lblDescription);
            infoGrid.Children.Add(lblDetails);
            infoGrid.Children.Add(lblPrice);

            var parentGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width=GridLength.Star},
                    new ColumnDefinition { Width=GridLength.Star}
                },
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Star},
                },
                BackgroundColor = Color.White,
            };
            parentGrid.Children.Add(img, j % 2, 0);
            parentGrid.Children.Add(infoGrid, (j + 1) % 2, 0);

            parentGrid.GestureRecognizers.Add(_tgrItemClicked);
            _parentGrid.Children.Add(parentGrid, 0, j);

            // Added after Clear in loop order, so the card's position in _uiItems equals j.
            _uiItems.Add(parentGrid);
        }

        /// <summary>
        /// Rounds the row count up: 7 items over 3 columns give 2 full rows plus a remainder, so 3
        /// rows.
        /// </summary>
        private void MakeTabletView()
        {
            Clear();
            var numberOfRows = ItemSource.Count / _numberOfColumns;
            if (ItemSource.Count % _numberOfColumns != 0)
            {
                numberOfRows++;
            }

            for (int i = 0; i < numberOfRows; i++)
            {
                _parentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            }

            for (int i = 0; i < ItemSource.Count; i++)
            {
                CreateTabletView(ItemSource[i], i);
            }
            Content = _parentGrid;
        }

        private void CreateTabletView(CarItem item, int j)
        {
            ParseDetails(item);
            // Unlike the phone card, a missing image URL falls back to a named resource here, and
            // "logo" is the placeholder.
            var img = new UrlImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = ElementHeight,
                ImageUrl = item.Image ?? "image_placeholder",
                Placeholder = "logo",
                VerticalOptions = LayoutOptions.Start
            };

            var lblDescription = new CustomFontLabel
            {
                Text = item.Description,
                TextColor = Colors.Blue,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Margin = new Thickness(5, 0, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation
            };

            var lblDetails = new CustomFontLabel
            {
                Text = _details.ToString().TrimEnd(' ').TrimEnd(','),
                FontSize = 11,
                Margin = new Thickness(5, 0, 0, 5),
                TextColor = Color.Black
            };

            var lblPrice = new CustomFontLabel
            {
                Text = _price,
                TextColor = Colors.PriceTextColor,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Margin = new Thickness(5, 15, 0, 5)
            };

            var infoGrid = new StackLayout
            {
                Padding = 0,
                BackgroundColor = Color.White,
                Spacing = 5
            };
            infoGrid.Children.Add(lblDescription);
            infoGrid.Children.Add(lblDetails);
            infoGrid.Children.Add(lblPrice);


            // A stacked card with the image in a fixed ElementHeight row and the labels in an
            // auto-sized row below it.
            var parentGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width=GridLength.Star}
                },
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(ElementHeight)},
                    new RowDefinition {Height = GridLength.Auto }
                },
                RowSpacing = 0,
                BackgroundColor = Color.White,
            };
            parentGrid.Children.Add(img, 0, 0);
            parentGrid.Children.Add(infoGrid, 0, 1);
            parentGrid.GestureRecognizers.Add(_tgrItemClicked);

            // Fills rows left to right: with 3 columns, j = 4 lands in column 1, row 1.
            var column = j % _parentGrid.ColumnDefinitions.Count;
            var row = j / _parentGrid.ColumnDefinitions.Count;
            _parentGrid.Children.Add(parentGrid, column, row);

            _uiItems.Add(parentGrid);
        }
    }
}
