/*
 * Value converter that unwraps a list's SelectedItemChangedEventArgs into its SelectedItem;
 * converting back is not supported.
 */
using System;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class SelectedItemEventArgsToSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any other input gives null here and fails on the next line.
            var eventArgs = value as SelectedItemChangedEventArgs;

            return eventArgs.SelectedItem;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
