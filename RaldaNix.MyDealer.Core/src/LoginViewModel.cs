/*
 * Backs the sign-in screen. The login command checks that the email passes InputValidator and that
 * the password is not blank, then logs in and fetches data through the model facade, navigating on
 * success and showing a failure message otherwise. The forgot-password command needs only a valid
 * email; it asks the web service for a reset and, on success, opens CustomerValidationViewModel
 * with a JSON bundle holding the email and the server's instruction text. LoginError and
 * ErrorMessage are the error outputs shared by both paths.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using MvvmCross.Core.ViewModels;
using Xamarin.Forms;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

using RaldaNix.MyDealer.Core.Helpers;

namespace RaldaNix.MyDealer.Core {
    public class LoginViewModel : MvxBaseViewModel {
        #region Fields and properties
        readonly IWebService _webService;

        private bool _showActivityIndicator;
        public string TextTitle { get { return Translations.LoginTitle; } }
        public string TextEmail { get { return Translations.Email; } }
        public string TextEmailPlaceholder { get { return Translations.EmailPlaceholder; } }
        public string TextPassword { get { return Translations.Password; } }
        public string TextPasswordPlaceholder { get { return Translations.PasswordPlaceholder; } }
        public string TextLoginButton { get { return Translations.Login; } }
        public string TextForgotPasswordButton { get { return Translations.ForgotPassword; } }
        public string TextBackButton { get { return Translations.Back; } }

        public double LabelFontSize {
            get { 
                // The phone idiom gets 14 and every other idiom gets 16; EntryFontSize follows the
                // same rule.
                return IsPhone ? 14 : 16;
            }
        }

        public double EntryFontSize {
            get { 
                return IsPhone ? 14 : 16;
            }
        }

		public bool IsPhone {
			get {				
				return Device.Idiom == TargetIdiom.Phone;
			}
		}

        public bool ShowActivityIndicator {
            get {
                return _showActivityIndicator;
            }

            set {
                SetProperty (ref _showActivityIndicator, value);
            }
        }

        private string _email = "";
        public string Email {
            get {
                return _email;
            }

            set {
                // The address is stored lower-cased, so login and reset receive the lower-case
                // form whatever the user typed.
                SetProperty (ref _email, value.ToLower ());
            }
        }

        private string _password = "";
        public string Password {
            get {
                return _password;
            }

            set {
                SetProperty (ref _password, value);
            }
        }

        private bool _loginError = false;
        public bool LoginError {
            get {
                return _loginError;
            }

            set {
                SetProperty (ref _loginError, value);
            }
        }

        private string _errorMessage = "";
        public string ErrorMessage {
            get {
                return _errorMessage;
            }

            set {
                SetProperty (ref _errorMessage, value);
            }
        }

        MvxCommand _loginCommand;
        public ICommand LoginCommand {
            get {
                _loginCommand = _loginCommand ?? new MvxCommand(LoginButtonClickedAction);                

                return _loginCommand;
            }
        }

        MvxCommand _forgotPasswordCommand;
        public ICommand ForgotPasswordCommand {
            get {
                _forgotPasswordCommand = _forgotPasswordCommand ?? new MvxCommand(ForgotPasswordClickedAction);

                return _forgotPasswordCommand;
            }
        }

        MvxCommand _backCommand;
        public ICommand BackCommand {
            get {
                _backCommand = _backCommand ?? new MvxCommand (() => {
                    ShowViewModel<RegisterViewModel> (null, PresentationHints.BundleClearBackstack);
                });

                return _backCommand;
            }
        }

        #endregion

        #region Init

        public LoginViewModel(IWebService webService, IModelFacade modelFacade) : base(modelFacade) { 
            _webService = webService;
        }

        public void Init() {
        }

        #endregion

        #region Command actions

        async void LoginButtonClickedAction() {
            // The error flag is cleared first, so a previous failure does not stay visible while
            // the new attempt runs.
            LoginError = false;

            if (ValidateInput()) {
                await ShowDealersOrDashboard ();
            } else {
                ErrorMessage = Translations.FillAllFields;
                LoginError = true;
            }
        }

        async void ForgotPasswordClickedAction() {
            if (InputValidator.ValidateEmail (Email)) {
                await ResetPassword ();
            } else {
                LoginError = true;
                ErrorMessage = Translations.EmailInvalid;
            }
        }

        /// <summary>
        /// The password only has to be non-blank after trimming; the untrimmed value, spaces
        /// included, is what gets sent.
        /// </summary>
        bool ValidateInput() {
            return (InputValidator.ValidateEmail(Email) && Password.Trim() != "");
        }

        async Task ShowDealersOrDashboard(){
            // The finally block clears the busy state on every outcome, including an exception.
            SetBusy(true);
            try {
                var result = await _modelFacade.LoginAndFetchData (Email, Password);

                LoginError = !result;

                if (result) {
                    // A successful login marks the session as a registered user rather than a
                    // guest before moving on.
                    Settings.IsGuest = false;

                    ShowDealerSelectionOrMainScreen ();
                } else {
                    LoginError = true;
                    ErrorMessage = Translations.LoginFailure;
                }
            } catch (Exception) {
                LoginError = true;
                ErrorMessage = Translations.LoginFailure;
            } finally {
                SetBusy(false);
            }
        }

        async Task ResetPassword(){
            ForgotPasswordCredentials ac = new ForgotPasswordCredentials ("YOUR_APP_ID", Email, "mail");

            try {
                // On success the server's message becomes ResponseText in the bundle, which
                // CustomerValidationViewModel.Init shows above its digit cells; the anonymous
                // object's property names match that Init's parameter names.
                var response = await _webService.PasswordReset (ac);

                if (response.Success) {
                    //this guy here needs to input a code to validate the response
                    var bundle = JsonConvert.SerializeObject (new PasswordValidationReset(Email){ ResponseText = response.SuccessMessage});
                    ShowViewModel<CustomerValidationViewModel> (new { accountValidationType = AccountValidationType.ForgotPassword, checkValidation = bundle });
                } else {
                    LoginError = true;
                    // A failed response shows the server's own message, while a thrown exception
                    // falls through to the generic reset failure text below.
                    ErrorMessage = response.ErrorMessage;
                }

            } catch (Exception) {
                LoginError = true;
                ErrorMessage = Translations.PasswordResetFailure;
            }
        }

        #endregion
    }
}
