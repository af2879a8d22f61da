/*
 * Converter whose sender-aware Convert turns a resize into a command value. A ContentPage gives a
 * bool that is true in portrait, when height exceeds width. Any other sender is cast to
 * ContentView and wrapped in SizeChangedInfoEventArgs. The plain Convert and ConvertBack are not
 * supported.
 */
using System;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class SizeChangedEventArgsToCommandValueConverter : IValueConverterWithExtras
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture, object sender)
        {
            var contentpage = sender as ContentPage;

            if(contentpage != null)
            {
                return contentpage.Height > contentpage.Width;
            }
            // A sender that is neither a ContentPage nor a ContentView makes this cast throw
            // InvalidCastException.
            return new SizeChangedInfoEventArgs(((ContentView)sender).Height, ((ContentView)sender).Width);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
