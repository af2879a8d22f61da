/*
 * Drives the signed-out start of the app through its view model commands against the in-process
 * backend that TestServer starts, covering sign-in, guest access, registration, code entry and
 * dealer choice. Each test launches a fresh signed-out screen and runs commands with Run, Do or
 * EnterCode. It then checks what the screen printed or which page it settled on. It also reads the
 * user record the backend holds, so the app's local Settings and the server state are checked
 * together.
 */
using System.Linq;
using RaldaNix.MyDealer.Core;
using RaldaNix.MyDealer.Core.Helpers;
using Xunit;

namespace RaldaNix.MyDealer.Tests
{
    public class SignUpTests
    {
        [Fact]
        public void SignInRefusesAnInvalidEmailAndAWrongPasswordThenChoosesDealers()
        {
            // Launch resets the session, dealers and sync flag first, so the registration page is
            // on top and SignIn leads to the login page.
            var screen = TestServer.Launch(signedIn: false);
            screen.Run(screen.Top<RegisterViewModel>().SignInCommand);
            var login = screen.Top<LoginViewModel>();

            // An address without an @ is expected to come back with the fill-all-fields message,
            // not the login failure message.
            login.Email = "jan.peeters";
            login.Password = "x";
            Assert.Contains(Translations.FillAllFields, screen.Run(login.LoginCommand));

            // A top-level domain of four letters or more is a valid address too.
            login.Email = "jan.peeters@dealer.brussels";
            login.Password = "wrong";
            Assert.Contains(Translations.LoginFailure, screen.Run(login.LoginCommand));

            // The seeded user with a wrong password still fails and stays on the login page; only
            // the seeded password below moves on to dealer selection as a non-guest.
            login.Email = TestServer.Username;
            Assert.Contains(Translations.LoginFailure, screen.Run(login.LoginCommand));
            Assert.IsType<LoginPage>(screen.TopPage);

            login.Password = TestServer.Password;
            screen.Run(login.LoginCommand);
            Assert.IsType<DealerSelectionPage>(screen.TopPage);
            Assert.False(Settings.IsGuest);
        }

        [Fact]
        public void SkippingRegistrationSignsInAsAGuest()
        {
            var screen = TestServer.Launch(signedIn: false);

            // Skipping creates a guest account on the backend, so Settings.Username then names a
            // user whose Guest flag is set.
            screen.Run(screen.Top<RegisterViewModel>().SkipRegistrationCommand);

            Assert.IsType<DealerSelectionPage>(screen.TopPage);
            Assert.True(Settings.IsGuest);
            Assert.True(TestServer.Backend.FindUser(Settings.Username).Guest);
        }

        [Fact]
        public void ANewAccountGoesThroughPostalCodeCredentialsAndCode()
        {
            var screen = TestServer.Launch(signedIn: false);
            var register = screen.Top<RegisterViewModel>();
            register.Name = "Claes";
            register.FirstName = "An";
            register.LicensePlate = "2-DEF-456";
            // With this plate the first Continue only reveals the postal code field and drops the
            // name placeholder from the screen; the second Continue, with a postal code, leads to
            // the credentials page.
            var page = screen.Run(register.ContinueButtonCommand);
            Assert.True(register.ShowPostalCode);
            Assert.DoesNotContain(register.TextNamePlaceholder, page);
            register.PostalCode = "2000";
            screen.Run(register.ContinueButtonCommand);

            var credentials = screen.Top<CredentialsViewModel>();
            credentials.Email = "an.claes@example.com";
            credentials.Password = "Welcome1";
            credentials.ConfirmPassword = "Welcome2";
            // Mismatched passwords must stop before any account exists, which is why the backend
            // is searched for the address right after.
            Assert.Contains(Translations.PasswordsDontMatch, screen.Run(credentials.ContinueCommand));
            Assert.Null(TestServer.Backend.FindUser("an.claes@example.com"));
            credentials.ConfirmPassword = "Welcome1";
            var codeScreen = screen.Run(credentials.ContinueCommand);

            Assert.Contains("A code was sent to an.claes@example.com", codeScreen);
            // After a valid Continue the backend holds a pending user with the registration's
            // names and postal code; entering that user's code completes the account and signs in
            // under the address.
            var user = TestServer.Backend.FindUser("an.claes@example.com");
            Assert.Equal(("An", "Claes", "2000", true), (user.Firstname, user.Lastname, user.Zip, user.Pending));
            screen.EnterCode(user.Code);

            Assert.IsType<DealerSelectionPage>(screen.TopPage);
            Assert.Equal("Welcome1", user.Password);
            Assert.Equal("an.claes@example.com", Settings.Username);
        }

        [Fact]
        public void AKnownLicencePlateSetsThePasswordWithTheTextedCode()
        {
            var screen = TestServer.Launch(signedIn: false);
            var register = screen.Top<RegisterViewModel>();
            register.Name = "Peeters";
            register.FirstName = "Jan";
            // A plate written in lower case is expected to match the seeded user, whose
            // credentials page then mentions an SMS.
            register.LicensePlate = "1-abc-123";
            screen.Run(register.ContinueButtonCommand);

            var credentials = screen.Top<CredentialsViewModel>();
            Assert.Contains("SMS", credentials.InfoText);
            credentials.Password = credentials.ConfirmPassword = TestServer.Password;
            screen.Run(credentials.ContinueCommand);
            var code = TestServer.Backend.FindUser(TestServer.Username).Code;
            // The wrong attempt is whichever of 00000 and 11111 differs from the real code, so it
            // can never match by chance; the error flag is set and the code screen stays on top
            // until the real code follows.
            screen.EnterCode(code == "00000" ? "11111" : "00000");
            Assert.True(screen.Top<CustomerValidationViewModel>().WrongCodeError);
            screen.EnterCode(code);

            Assert.IsType<DealerSelectionPage>(screen.TopPage);
            Assert.Equal(TestServer.Username, Settings.Username);
        }

        [Fact]
        public void AForgottenPasswordIsReplacedAfterTheCode()
        {
            var screen = TestServer.Launch(signedIn: false);
            screen.Run(screen.Top<RegisterViewModel>().SignInCommand);
            var login = screen.Top<LoginViewModel>();
            login.Email = TestServer.Username;
            // Forgot password sends a code for the typed address; after that code, the credentials
            // page no longer asks for an email.
            screen.Run(login.ForgotPasswordCommand);

            screen.EnterCode(TestServer.Backend.FindUser(TestServer.Username).Code);
            var credentials = screen.Top<CredentialsViewModel>();
            Assert.False(credentials.AskEmail);
            // Empty passwords are refused with the fill-all-fields message; the seeded password
            // then completes the reset and runs the initial sync.
            credentials.Password = credentials.ConfirmPassword = "";
            Assert.Contains(Translations.FillAllFields, screen.Run(credentials.ContinueCommand));
            credentials.Password = credentials.ConfirmPassword = TestServer.Password;
            screen.Run(credentials.ContinueCommand);

            Assert.IsType<DealerSelectionPage>(screen.TopPage);
            Assert.True(Settings.InitialSyncDone);
        }

        [Fact]
        public void TheDealerChoiceSubmitsOnlyTheDealersSelectedThroughTheSearch()
        {
            var screen = TestServer.Launch(signedIn: false);
            screen.Run(screen.Top<RegisterViewModel>().SkipRegistrationCommand);
            var choice = screen.Top<DealerSelectionViewModel>();
            Assert.False(choice.EnableContinueButton);

            // Typing in the search narrows the list to a single dealer, and picking its row
            // enables Continue; clearing the search shows all four dealers again.
            screen.Do("type 1 brugge");
            Assert.Equal(new[] { "BMW Dewaele Brugge" }, choice.Dealers.Select(d => d.Name));
            screen.Do("pick 2 0");
            Assert.True(choice.EnableContinueButton);
            screen.Do("type 1 ");
            Assert.Equal(4, choice.Dealers.Count);
            screen.Run(choice.ContinueCommand);

            Assert.IsType<MvxBaseMDPage>(Xamarin.Forms.Application.Current.MainPage);
            // Only the dealer picked while the list was filtered, id 3, reaches the user's record,
            // not the others the cleared search shows; Continue also replaces the main page with
            // the master-detail shell.
            Assert.Equal(new[] { 3 }, TestServer.Backend.FindUser(Settings.Username).Dealers);
        }
    }
}
