/*
 * Builds its children by hand rather than through a templated list. Each cell is sized up front,
 * and the whole column is rebuilt whenever any layout input changes.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Column of image cells, one for each URL in ItemsSource at ItemWidth by ItemHeight; a tap
    /// runs ItemSelectedCommand with the tapped image's URL.
    /// </summary>
    public class ImageList : StackLayout
    {
        /// <summary>
        /// Changing the source, width or height rebuilds every child. Changing the command does
        /// not, because taps read the property when they fire.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<string>), typeof(ImageList), null, propertyChanged: (b, o, n) => ((ImageList)b).Build());

        public static readonly BindableProperty ItemWidthProperty =
            BindableProperty.Create(nameof(ItemWidth), typeof(double), typeof(ImageList), 100.0, propertyChanged: (b, o, n) => ((ImageList)b).Build());

        public static readonly BindableProperty ItemHeightProperty =
            BindableProperty.Create(nameof(ItemHeight), typeof(double), typeof(ImageList), 100.0, propertyChanged: (b, o, n) => ((ImageList)b).Build());

        public static readonly BindableProperty ItemSelectedCommandProperty =
            BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(ImageList));

        public IEnumerable<string> ItemsSource
        {
            get { return (IEnumerable<string>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public ICommand ItemSelectedCommand
        {
            get { return (ICommand)GetValue(ItemSelectedCommandProperty); }
            set { SetValue(ItemSelectedCommandProperty, value); }
        }

        /// <summary>
        /// Clears the children first so that a rebuild never duplicates cells, and a null source
        /// leaves the column empty. The source is enumerated only here, so items added to the same
        /// collection later show up only after one of the three properties is set again.
        /// </summary>
        void Build()
        {
            Children.Clear();
            if (ItemsSource == null)
                return;

            foreach (var url in ItemsSource)
            {
                var cell = new ImageGridCell { BindingContext = url };
                cell.PrepareCell(new Size(ItemWidth, ItemHeight));
                var tap = new TapGestureRecognizer();
                // Each iteration captures its own url, so a tap passes the URL of its own cell.
                // With no command set, a tap does nothing.
                tap.Tapped += (s, e) => ItemSelectedCommand?.Execute(url);
                cell.View.GestureRecognizers.Add(tap);
                Children.Add(cell.View);
            }
        }
    }
}
