/*
 * Extends the Xamarin.Forms value converter with a Convert overload that also receives the sender.
 */
namespace RaldaNix.MyDealer.Core
{
	using System;
	using System.Globalization;
	using Xamarin.Forms;

	public interface IValueConverterWithExtras : IValueConverter
	{
		object Convert(object value, Type targetType, object parameter, CultureInfo culture, object sender);
	}
}
