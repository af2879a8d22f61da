/*
 * Exercises the settings screen and related flows against the shared test backend: saving
 * preferred dealers, changing language and password, a menu item that shows a web page fetched
 * with the user's token, and a guest going back to registration. Tests that change the backend
 * user's locale or password put the old value back in finally, so later tests start from the
 * seeded user.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using RaldaNix.MyDealer.Core;
using RaldaNix.MyDealer.Core.Helpers;
using Xamarin.Forms;
using Xunit;

namespace RaldaNix.MyDealer.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedDealersAreOnlyTheSelectedOnesAndStaySelected()
        {
            // A user without preferred dealers sees them all unselected.
            Assert.DoesNotContain(TestServer.OpenFromMenu("Instellingen").Top<SettingsViewModel>().Dealers, d => d.Selected);

            // Opened this way, the user's saved dealer is id 1, as the next assert checks.
            var screen = TestServer.OpenFromMenu("Instellingen", 1);
            var settings = screen.Top<SettingsViewModel>();
            Assert.Equal(new[] { 1 }, settings.Dealers.Where(d => d.Selected).Select(d => d.Id));

            screen.TapOn(Translations.DealerTab);
            screen.TapOn(Translations.LanguageTab);
            // Only the open tab shows as selected.
            Assert.Equal(Colors.InactiveTabBackgroundColor, screen.TopPage.FindByName<Button>("DealerTab").BackgroundColor);
            screen.TapOn(Translations.DealerTab);
            // The first pick unselects dealer 1 and the second selects the fourth dealer, so only
            // id 4 is saved to the backend.
            screen.Do("pick 5 0");
            screen.Do("pick 5 3");
            Assert.Contains(Translations.DealerUpdateSuccess, screen.TapOn(Translations.SaveDealers));
            Assert.Equal(new[] { 4 }, TestServer.Backend.FindUser(TestServer.Username).Dealers);

            // Reopening settings shows id 4 as the only selected dealer.
            screen.OpenFromMenu("Instellingen");
            Assert.Equal(new[] { 4 }, screen.Top<SettingsViewModel>().Dealers.Where(d => d.Selected).Select(d => d.Id));
        }

        [Fact]
        public void ALanguageChangeIsPostedSyncedAndChangesTheTexts()
        {
            var screen = TestServer.OpenFromMenu("Instellingen", 1);
            try
            {
                Assert.Contains("[button] Taal", screen.Settle());
                // This pick chooses the language that the asserts below expect as en-GB.
                screen.Do("pick 4 2");
                var page = screen.TapOn(Translations.SaveLanguage);

                Assert.Equal("en-GB", TestServer.Backend.FindUser(TestServer.Username).Locale);
                Assert.Equal("en-GB", Settings.Language);
                // Translations.Culture takes the neutral culture, en, from the regional en-GB.
                Assert.Equal("en", Translations.Culture.Name);
                Assert.Contains("[button] Language", page);
                Assert.Contains("Successfully updated preferred language", page);
            }
            finally
            {
                TestServer.Backend.FindUser(TestServer.Username).Locale = "nl-BE";
            }
        }

        [Fact]
        public void APasswordChangeChecksItsFieldsThenTheCurrentPassword()
        {
            var screen = TestServer.OpenFromMenu("Instellingen", 1);
            var user = TestServer.Backend.FindUser(TestServer.Username);
            try
            {
                screen.TapOn(Translations.PasswordTab);
                // Empty fields are rejected first, before the new passwords are compared or the
                // server is called.
                Assert.Contains(Translations.FillAllFields, screen.TapOn(Translations.SavePassword));
                screen.Do("type 4 " + TestServer.Password);
                screen.Do("type 5 NewSecret1");
                screen.Do("type 6 NewSecret2");
                // Mismatched new passwords are caught before the current password is checked.
                Assert.Contains(Translations.PasswordsDontMatch, screen.TapOn(Translations.SavePassword));
                screen.Do("type 6 NewSecret1");
                screen.Do("type 4 wrong");
                // With matching new passwords but a wrong current one, the update fails and the
                // stored password is left unchanged.
                Assert.Contains(Translations.PasswordUpdateFailure, screen.TapOn(Translations.SavePassword));
                Assert.Equal(TestServer.Password, user.Password);

                screen.Do("type 4 " + TestServer.Password);
                Assert.Contains(Translations.PasswordUpdateSuccess, screen.TapOn(Translations.SavePassword));
                Assert.Equal("NewSecret1", user.Password);
            }
            finally
            {
                user.Password = TestServer.Password;
            }
        }

        [Fact]
        public void TheMenuItemWithAUrlShowsThePageFetchedWithTheToken()
        {
            var screen = TestServer.Launch(signedIn: true, null, 1);
            // The token is refreshed first, without blocking the main thread that the refresh
            // continues on.
            TestServer.Backend.ExpireAccessTokens();
            Settings.TokenExpireTime = System.DateTime.Now.AddMinutes(-1).Ticks;
            screen.OpenFromMenu("Afspraak maken");

            var web = screen.Top<ExternalWebViewViewModel>();
            Assert.Equal("Afspraak maken", web.PageTitle);
            Assert.Contains("Book a visit, Jan.", web.WebViewSource);
            Assert.Contains("[web] Appointment Book a visit, Jan.", screen.Settle());
            // Without the token, the page URL itself answers 401, so the content shown must have
            // been fetched with the token.
            var url = (TestServer.Facade().GetMenuItems().Result).Single(m => m.Id == 20).Url;
            Assert.Equal(HttpStatusCode.Unauthorized, new HttpClient().GetAsync(url).Result.StatusCode);
        }

        [Fact]
        public void AGuestConfirmingGoesBackToRegistrationWithAClearedBackStack()
        {
            var screen = TestServer.Launch(signedIn: false);
            screen.Run(screen.Top<RegisterViewModel>().SkipRegistrationCommand);
            // As a guest, the test picks a dealer, continues, then opens the menu item with id 8,
            // found by its index in MenuItems.
            screen.Do("pick 2 0");
            screen.Run(screen.Top<DealerSelectionViewModel>().ContinueCommand);
            screen.Do("tap 1");
            screen.Do("pick 1 " + screen.Top<MainMenuViewModel>().MenuItems.FindIndex(m => m.Id == 8));

            Assert.IsType<SettingsPage>(screen.TopPage);
            // TapOn's second argument is the console input for the confirm; answering n keeps the
            // user on settings.
            Assert.Contains(Translations.BackToRegistration, screen.TapOn(Translations.RegisterTab, "n\n"));
            Assert.IsType<SettingsPage>(screen.TopPage);
            // Answering y replaces the main page with the registration page alone, so no back
            // navigation and no master-detail menu remain.
            screen.TapOn(Translations.RegisterTab, "y\n");

            Assert.IsType<RegisterPage>(screen.TopPage);
            Assert.Single(Application.Current.MainPage.Navigation.NavigationStack);
            Assert.IsNotType<MasterDetailPage>(Application.Current.MainPage);
        }
    }
}
