/*
 * Xamarin.Forms converter that turns a boolean into a filter-toggle icon file name: true gives the
 * cancel icon, false the filter icon, and null gives null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class BoolToFilterIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // A non-null value that is not a bool makes this cast throw.
            return ((bool)value ? "icn_cancel.png" : "icn_filter.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
