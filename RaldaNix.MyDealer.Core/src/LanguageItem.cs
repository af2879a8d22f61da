/*
 * Holds a language name and whether it is selected, setting both through the base class's
 * SetProperty so bound views can follow changes; selection defaults to false.
 */
using MvvmCross.Core.ViewModels;

namespace RaldaNix.MyDealer.Core
{
	public class LanguageItem : MDPropertyChanged
	{
		private string _language;
		private bool _selected;

		public string Language
		{
			get => _language;
			set => SetProperty(ref _language, value);
		}

		public bool Selected
		{
			get => _selected;
			set => SetProperty(ref _selected, value);
		}

		public LanguageItem(string language, bool selected = false)
		{
			this.Language = language;
			Selected = selected;
		}
	}
}
