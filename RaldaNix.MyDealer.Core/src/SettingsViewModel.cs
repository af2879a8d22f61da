/*
 * View model for the settings screen: dealer selection, language choice, password change and a
 * return to registration. Init sets the title and starts Setup, which loads dealers and languages
 * from the model facade, marks the saved dealers and current language as selected and watches each
 * dealer to keep the save button in step. The bound Dealers list is either the full
 * _originalDealers list or a search-filtered copy of it. Each save checks its input, shows busy
 * state around the facade call and reports success or failure in a dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using Acr.UserDialogs;
using System.Linq;
using MvvmCross.Platform;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
	public class SettingsViewModel : MvxBaseViewModel
	{
		/// <summary>
		/// Full dealer list from the last Setup; searches filter from it, and its dealer objects
		/// are shared with any filtered list, so a selection made while filtered persists.
		/// </summary>
		private List<Dealer> _originalDealers;
		public string TextDealerTab => Translations.DealerTab;
		public string TextLanguageTab => Translations.LanguageTab;
		public string TextPasswordTab => Translations.PasswordTab;

		public string TextDealerTitle => Translations.DealerTitle;
		public string TextSaveDealers => Translations.SaveDealers;

		public string TextLanguageTitle => Translations.LanguageTitle;
		public string TextLanguageSaveButton => Translations.SaveLanguage;

		public string TextPasswordTitle => Translations.PasswordTitle;
		public string TextCurrentPassword => Translations.CurrentPassword;
		public string TextNewPassword => Translations.NewPassword;
		public string TextConfirmPassword => Translations.ConfirmPassword;
		public string TextSavePasswordButton => Translations.SavePassword;

		public string TextLogin => Translations.RegisterTab;

		public string TextName => Helpers.Settings.Lastname;
		public string TextFirstName => Helpers.Settings.Firstname;

		public bool IsGuest => Helpers.Settings.IsGuest;
		

		private List<Dealer> _dealers;
		public List<Dealer> Dealers
		{
			get => _dealers;
			set => SetProperty(ref _dealers, value);
		}

		private object _selectedItem;
		public object SelectedItem
		{
			get => _selectedItem;
			set => SetProperty(ref _selectedItem, value);
		}

		private bool _enableSaveButton;
		public bool EnableSaveButton
		{
			get => _enableSaveButton;
			set => SetProperty(ref _enableSaveButton, value);
		}

		private List<Language> _languages;
		public List<Language> Languages
		{
			get => _languages;
			set => SetProperty(ref _languages, value);
		}

		private Language _selectedLanguage;
		public Language SelectedLanguage
		{
			get => _selectedLanguage;
			set
			{
				// Compared by Id, so the matching language is flagged and every other one is
				// cleared; a null selection clears them all.
				if (SetProperty(ref _selectedLanguage, value))
				{
					foreach (Language language in Languages)
					{
						language.Selected = language.Id == SelectedLanguage?.Id;
					}
				}
			}
		}

		private string _currentPassword;
		public string CurrentPassword
		{
			get => _currentPassword;
			set => SetProperty(ref _currentPassword, value);
		}

		private string _newPassword;
		public string NewPassword
		{
			get => _newPassword;
			set => SetProperty(ref _newPassword, value);
		}

		private string _confirmPassword;
		public string ConfirmPassword
		{
			get => _confirmPassword;
			set => SetProperty(ref _confirmPassword, value);
		}

		private MvxCommand _saveDealersCommand;
		public ICommand SaveDealersCommand
		{
			get
			{
				// Each command is built on first access and the same instance is returned
				// afterwards.
				_saveDealersCommand = _saveDealersCommand ?? new MvxCommand(OnSaveDealers);
				return _saveDealersCommand;
			}
		}

		private MvxCommand _savePasswordCommand;
		public ICommand SavePasswordCommand
		{
			get
			{
				_savePasswordCommand = _savePasswordCommand ?? new MvxCommand(OnSavePassword);
				return _savePasswordCommand;
			}
		}

		private MvxCommand _saveLanguageCommand;
		public ICommand SaveLanguageCommand
		{
			get
			{
				_saveLanguageCommand = _saveLanguageCommand ?? new MvxCommand(OnSaveLanguage);
				return _saveLanguageCommand;
			}
		}

		private MvxCommand _loginCommand;
		public ICommand LoginCommand
		{
			get
			{
				_loginCommand = _loginCommand ?? new MvxCommand(OnLogin);
				return _loginCommand;
			}
		}

		private MvxCommand<ItemTappedEventArgs> _itemTappedCommand;
		public ICommand ItemTappedCommand
		{
			get
			{
				_itemTappedCommand = _itemTappedCommand ?? new MvxCommand<ItemTappedEventArgs>(OnItemTapped);
				return _itemTappedCommand;
			}
		}

		private MvxCommand<TextChangedEventArgs> _searchBarTextChanged;
		public ICommand SearchBarTextChangedCommand
		{
			get
			{
				_searchBarTextChanged = _searchBarTextChanged ?? new MvxCommand<TextChangedEventArgs>(e => FilterOnSearchText(e.NewTextValue));
				return _searchBarTextChanged;
			}
		}

		public SettingsViewModel(IModelFacade modelFacade)
			: base(modelFacade)
		{
		}

		public void Init(int titleId)
		{
			SetTitle(titleId);
			Setup();
		}

		/// <summary>
		/// async void: runs on after Init returns, with the busy state covering both loads.
		/// </summary>
		private async void Setup()
		{
			SetBusy(true);
			// Detaches handlers from the previous dealer list before replacing it, so a repeated
			// Setup does not leave handlers attached twice; this also empties the old list.
			RemoveDealerPropertyChangedHandlers();
			// A null result from the facade becomes an empty list, so the selection and handler
			// steps below run on an empty list rather than failing.
			_originalDealers = (await _modelFacade.GetDealers())?.ToList() ?? new List<Dealer>();
			
			Dealers = _originalDealers;
			// Matches saved dealers to loaded ones by Id; saved dealers missing from the loaded
			// list are ignored.
			foreach (Dealer sd in _modelFacade.SelectedUserDealers ?? new List<Dealer>())
			{
				var dealer = Dealers.FirstOrDefault(d => d.Id == sd.Id);
				if (dealer != null)
				{
					dealer.Selected = true;
				}
			}
			EnableSaveButton = _originalDealers.Any(d => d.Selected);
			SetDealerPropertyChangedHandlers();

			IEnumerable<Language> languages = await _modelFacade.GetLanguages();
			Languages = languages?.ToList();
			// Matches on the first two characters, so a stored "en-US" selects a language with id
			// "en"; both values need at least two characters or Substring throws.
			SelectedLanguage = Languages?.FirstOrDefault(l => l.Id.Substring(0, 2) == Helpers.Settings.Language.Substring(0, 2));

			SetBusy(false);
		}

		private async void OnSaveDealers()
		{
			// Reads selections from the full list, so dealers hidden by the current search are
			// still submitted.
			List<Dealer> selectedDealers = _originalDealers?.Where(d => d.Selected).ToList();

			try
			{
				SetBusy(true);
				bool success = await _modelFacade.SubmitDealers(selectedDealers);
				SetBusy(false);

				if (success)
				{
					ShowSubmitSuccessPopup(Translations.DealerUpdateSuccess);
				}
				else
				{
					ShowSubmitErrorAlert(Translations.DealerUpdateFailure);
				}
			}
			catch (Exception e)
			{
				// Any exception is logged and reported as a failed update, with the busy state
				// cleared first.
				Mvx.Error($"-------------- Exception: {e?.Message}\n{e?.StackTrace}");
				SetBusy(false);
				ShowSubmitErrorAlert(Translations.DealerUpdateFailure);
			}
		}

		private async void OnSavePassword()
		{
			// Empty fields are checked before the match, so a missing confirmation reports the
			// fill-all-fields message rather than a mismatch.
			if (string.IsNullOrEmpty(CurrentPassword) || string.IsNullOrEmpty(NewPassword) || string.IsNullOrEmpty(ConfirmPassword))
			{
				ShowSubmitErrorAlert(Translations.FillAllFields);
				return;
			}
			if (NewPassword != ConfirmPassword)
			{
				ShowSubmitErrorAlert(Translations.PasswordsDontMatch);
				return;
			}

			try
			{
				SetBusy(true);
				bool success = await _modelFacade.ChangePassword(CurrentPassword, NewPassword);
				SetBusy(false);

				if (success)
				{
					ShowSubmitSuccessPopup(Translations.PasswordUpdateSuccess);
				}
				else
				{
					ShowSubmitErrorAlert(Translations.PasswordUpdateFailure);
				}
			}
			catch (Exception e)
			{
				Mvx.Error($"-------------- Exception: {e?.Message}\n{e?.StackTrace}");
				SetBusy(false);
				ShowSubmitErrorAlert(Translations.PasswordUpdateFailure);
			}
		}

		private async void OnSaveLanguage()
		{
			// Returns before the try block, so an unchanged language also skips the property
			// refresh and the menu message in finally.
			if (SelectedLanguage == null || SelectedLanguage.Id.Substring(0, 2) == Helpers.Settings.Language.Substring(0, 2))
			{
				return; // nothing changed
			}

			try
			{
				SetBusy(true);
				bool success = await _modelFacade.ChangeLanguage(SelectedLanguage.Id);
				SetBusy(false);

				if (success)
				{
					ShowSubmitSuccessPopup(Translations.LanguageUpdateSuccess);
				}
				else
				{
					ShowSubmitErrorAlert(Translations.LanguageUpdateFailure);
				}
			}
			catch (Exception e)
			{
				Mvx.Error($"-------------- Exception: {e?.Message}\n{e?.StackTrace}");
				SetBusy(false);
				ShowSubmitErrorAlert(Translations.LanguageUpdateFailure);
			}
			finally
			{
				// Runs on success and failure alike, re-raising every property so the translated
				// texts are read again and sending the "updateMenu" message to subscribers.
				RaiseAllPropertiesChanged();
				MessagingCenter.Send(this, "updateMenu");
			}
		}

		private async void OnLogin()
		{
			bool success = await UserDialogs.Instance.ConfirmAsync(Translations.BackToRegistration, Translations.RegisterTitle, Translations.OK, Translations.Cancel);
			if (success)
			{
				// Shows the registration view only after the user confirms, passing the back-stack
				// clearing hint with the navigation.
				ShowViewModel<RegisterViewModel>((IMvxBundle)null, PresentationHints.BundleClearBackstack);
			}
		}

		private void FilterOnSearchText(string searchText)
		{
			// Runs through Utils.DelayedSearch; blank or whitespace text restores the full list,
			// other text keeps dealers whose name contains it regardless of case.
			Utils.DelayedSearch(() =>
			{
				if (string.IsNullOrWhiteSpace(searchText))
				{
					Dealers = _originalDealers;
				}
				else
				{
					Dealers = _originalDealers?.Where(d => d.Name.ContainsIgnoreCase(searchText)).ToList();
				}
			});
		}

		private void OnItemTapped(ItemTappedEventArgs e)
		{
			if (e.Item is Dealer item)
			{
				item.Selected = !item.Selected;
			}

			// Taps on anything other than a dealer change nothing but still clear the selection,
			// so the bound SelectedItem is empty after every tap.
			SelectedItem = null;
		}

		private void SetDealerPropertyChangedHandlers()
		{
			foreach (Dealer dealer in Dealers)
			{
				dealer.PropertyChanged += OnDealerPropertyChanged;
			}
		}

		private void RemoveDealerPropertyChangedHandlers()
		{
			if (Dealers == null) return;

			foreach (Dealer dealer in Dealers)
			{
				dealer.PropertyChanged -= OnDealerPropertyChanged;
			}

			Dealers?.Clear();
		}

		private void OnDealerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any dealer property change recomputes the flag over the full list, so the button
			// stays enabled while any dealer, visible or filtered out, is selected.
			EnableSaveButton = _originalDealers.Any(d => d.Selected);
		}

		/// <summary>
		/// async void, so callers continue without waiting for the alert to close.
		/// </summary>
		private async void ShowSubmitErrorAlert(string error)
		{
			await UserDialogs.Instance.AlertAsync(error, Translations.Error, Translations.OK);
		}

		private void ShowSubmitSuccessPopup(string msg)
		{
			UserDialogs.Instance.ShowSuccess(msg);
		}
	}
}
