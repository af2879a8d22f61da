/*
 * Shows a horizontal row of 100×50 images, one per string in ItemSource, and reports taps through
 * ItemSelectedCommand. Assigning ItemSource rebuilds the row. _uiItems keeps the created images in
 * the same order as the collection, so a tapped image's index in _uiItems selects the matching
 * string. One TapGestureRecognizer, created in the constructor, is attached to every image and
 * sends all taps to a single handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class ImageScrollBar : ContentView
    {
        #region Bindings

        /// <summary>
        /// The row is rebuilt only when this property is set. Adding or removing items in the
        /// current collection does not trigger a rebuild.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty =
           BindableProperty.Create<ImageScrollBar, ObservableCollection<string>>(
             p => p.ItemSource,
             new ObservableCollection<string>(), BindingMode.OneWay);

        public ObservableCollection<string> ItemSource
        {
            get { return (ObservableCollection<string>)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        public static readonly BindableProperty ItemSelectedCommandProperty =
           BindableProperty.Create<ImageScrollBar, ICommand>(
             p => p.ItemSelectedCommand, default(ICommand), BindingMode.OneWay);

        public ICommand ItemSelectedCommand
        {
            get { return (ICommand)GetValue(ItemSelectedCommandProperty); }
            set { SetValue(ItemSelectedCommandProperty, value); }
        }
        #endregion

        private StackLayout _parentStack;
        /// <summary>
        /// Index i here corresponds to ItemSource[i]. MakeView keeps this true by clearing the list
        /// and then having CreateView append images in collection order.
        /// </summary>
        private List<UrlImage> _uiItems;
        private TapGestureRecognizer _imageTapped;

        #region Overrides

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemSourceProperty.PropertyName)
            {
                MakeView();
            }
        }

        #endregion


        #region Handlers

        void _imageTapped_Tapped(object sender, EventArgs e)
        {
            string item = null;
            var image = (UrlImage)sender;

            // The loop compares references across the whole list without breaking early. If the
            // sender is not found, item stays null and the command still runs with null.
            for (int i = 0; i < _uiItems.Count; i++)
            {
                if (_uiItems[i] == image)
                    item = ItemSource[i];
            }

            // Execute is called directly whenever a command is set; CanExecute is not consulted.
            if (ItemSelectedCommand != default(ICommand))
                ItemSelectedCommand.Execute(item);
        }

        #endregion

        #region Constructors

        public ImageScrollBar()
        {
            _parentStack = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 15,
            };

            _uiItems = new List<UrlImage>();

            _imageTapped = new TapGestureRecognizer();
            _imageTapped.Tapped += _imageTapped_Tapped;
        }
        #endregion

        #region Private Methods

        private void MakeView()
        {
            // A new collection replaces the images of the previous one.
            _uiItems.Clear();
            _parentStack.Children.Clear();
            // A null ItemSource leaves an empty row, but Content is still assigned.
            if (ItemSource != null)
            {
                for (int i = 0; i < ItemSource.Count; i++)
                {
                    CreateView(i);
                }
            }

            Content = _parentStack;
        }

        private void CreateView(int i)
        {
            var image = new UrlImage()
            {
                Source = ItemSource[i],
                Aspect = Aspect.AspectFill,
                WidthRequest = 100,
                HeightRequest = 50,
                BackgroundColor = Color.Transparent
            };

            // The same recognizer instance is shared by all images; the handler tells them apart
            // by sender.
            image.GestureRecognizers.Add(_imageTapped);
            _uiItems.Add(image);
            _parentStack.Children.Add(image);
        }
        #endregion
    }
}
