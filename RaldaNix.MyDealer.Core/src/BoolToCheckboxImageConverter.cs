/*
 * Converts a bool into the file name of a checked or unchecked checkbox image, for one-way
 * bindings only.
 */
using System;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class BoolToCheckboxImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null passes through as null; any non-bool value throws at the cast.
            if (value == null) return null;
            return (bool)value == false ? "icn_uncheck.png" : "icn_check.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
