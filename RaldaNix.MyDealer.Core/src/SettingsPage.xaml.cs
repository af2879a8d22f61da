/*
 * Code-behind for the settings screen, which shows one of three tab views in a shared content
 * area. The constructor hides the back button, picks the phone or tablet header by device idiom,
 * wires each tab button to Select and builds each tab view once, so switching tabs reuses the same
 * view; the language tab is shown first.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
	public partial class SettingsPage : ContentPage
	{
		private readonly ContentView _dealerView;
		private readonly ContentView _languageView;
		private readonly ContentView _passwordView;
		private readonly List<Button> buttons;

		public SettingsPage()
		{
			NavigationPage.SetHasBackButton(this, false);
			InitializeComponent();
			tabletHeader.IsVisible = Device.Idiom != TargetIdiom.Phone;
			phoneHeader.IsVisible = Device.Idiom == TargetIdiom.Phone;

			DealerTab.Command = new Command(() => Select(TabType.Dealer));
			LanguageTab.Command = new Command(() => Select(TabType.Language));
			PasswordTab.Command = new Command(() => Select(TabType.Password));

			_dealerView = new MyDealerTab();
			_languageView = new LanguageTab();
			_passwordView = new PasswordTab();

			buttons = new List<Button> {DealerTab, LanguageTab, PasswordTab, LogInButton};

			Select(TabType.Language);
		}

		/// <summary>
		/// Resets every button, including the login button, to the inactive color before
		/// highlighting the chosen tab; an unknown type leaves the current content shown with no
		/// tab highlighted.
		/// </summary>
		private void Select(TabType type)
		{
			foreach (Button button in buttons)
			{
				button.BackgroundColor = Colors.InactiveTabBackgroundColor;
			}

			switch (type)
			{
			case TabType.Dealer:
				TabView.Content = _dealerView;
				DealerTab.BackgroundColor = Colors.SelectedTabBackgroundColor;
				break;
			case TabType.Language:
				TabView.Content = _languageView;
				LanguageTab.BackgroundColor = Colors.SelectedTabBackgroundColor;
				break;
			case TabType.Password:
				TabView.Content = _passwordView;
				PasswordTab.BackgroundColor = Colors.SelectedTabBackgroundColor;
				break;
			default:
				break;
			}
		}
	}
}
