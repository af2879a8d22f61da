/*
 * Collects a password, and for a new account an e-mail, after an account check and checks the
 * fields locally before any server call. It then branches on the validation type. A new user is
 * registered from the RegistrationUser JSON given to Init and then sent to the code screen. A
 * licence-plate account adds its password to the PasswordValidationReset and goes to the code
 * screen without a server call. A forgotten password is validated with the server, and then the
 * user signs in. Init must run first, because _validationType and _checkValidation drive the
 * labels and every branch of OnContinue.
 */
using System.Windows.Input;
using RaldaNix.MyDealer.Core.Helpers;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// The user's e-mail (for a new account) and password, before or after the code: a new
    /// account is registered, a licence plate's account gets its password with the code, and a
    /// forgotten password is replaced once its code is validated.
    /// </summary>
    public class CredentialsViewModel : MvxBaseViewModel
    {
        readonly IWebService _webService;
        AccountValidationType _validationType;
        /// <summary>
        /// JSON from the previous screen: a RegistrationUser for a new user, and a
        /// PasswordValidationReset for any other type, as OnContinue reads it.
        /// </summary>
        string _checkValidation;
        /// <summary>
        /// These start as empty strings so that the Trim calls in OnContinue have a string to work
        /// on before the user types anything.
        /// </summary>
        string _email = "";
        string _password = "";
        string _confirmPassword = "";
        string _infoText;
        string _errorMessage;
        bool _showError;
        MvxCommand _continueCommand;
        MvxCommand _backCommand;

        public CredentialsViewModel(IWebService webService, IModelFacade modelFacade) : base(modelFacade)
        {
            _webService = webService;
        }

        public string TextTitle => Translations.CredentialsTitle;
        public string TextEmail => Translations.Email;
        public string TextEmailPlaceholder => Translations.EmailPlaceholder;
        public string TextPassword => Translations.Password;
        public string TextPasswordPlaceholder => Translations.PasswordPlaceholder;
        public string TextConfirmPassword => Translations.ConfirmPassword;
        public string TextConfirmPasswordPlaceholder => Translations.ConfirmPasswordPlaceholder;
        public string TextBack => Translations.Back;
        /// <summary>
        /// A forgotten password ends in a sign-in, so its button reads Done; the other types go on
        /// to the code screen.
        /// </summary>
        public string TextContinueButton => _validationType == AccountValidationType.ForgotPassword ? Translations.Done : Translations.GetStarted;

        /// <summary>
        /// Only a new account asks for its e-mail; the others know their user.
        /// </summary>
        public bool AskEmail => _validationType == AccountValidationType.NewUser;

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set { SetProperty(ref _confirmPassword, value); }
        }

        /// <summary>
        /// Where the code went, as the server said.
        /// </summary>
        public string InfoText
        {
            get { return _infoText; }
            set { SetProperty(ref _infoText, value); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value); }
        }

        public bool ShowError
        {
            get { return _showError; }
            set { SetProperty(ref _showError, value); }
        }

        /// <summary>
        /// The command is created on first read and reused after that.
        /// </summary>
        public ICommand ContinueCommand => _continueCommand = _continueCommand ?? new MvxCommand(OnContinue);

        /// <summary>
        /// Returns to registration, and the hint clears the back stack, so this screen can't be
        /// reached again by going back.
        /// </summary>
        public ICommand BackCommand => _backCommand = _backCommand ?? new MvxCommand(() => ShowViewModel<RegisterViewModel>(null, PresentationHints.BundleClearBackstack));

        /// <summary>
        /// MvvmCross calls this with the navigation parameters. For a licence-plate account, the
        /// ResponseText of the JSON becomes InfoText. RaiseAllPropertiesChanged refreshes the
        /// bindings that depend on _validationType, such as AskEmail and TextContinueButton.
        /// </summary>
        public void Init(AccountValidationType accountValidationType, string checkValidation)
        {
            _validationType = accountValidationType;
            _checkValidation = checkValidation;
            if (accountValidationType == AccountValidationType.ByLicensePlate)
                InfoText = JsonConvert.DeserializeObject<PasswordValidationReset>(checkValidation).ResponseText;
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, each showing one message.
        /// Emptiness is judged on trimmed text, so "  " counts as empty, but the two passwords are
        /// compared untrimmed: "abc" and "abc " give PasswordsDontMatch.
        /// </summary>
        async void OnContinue()
        {
            // Hides the error from the previous attempt before checking again.
            ShowError = false;
            if ((AskEmail && Email.Trim() == "") || Password.Trim() == "" || ConfirmPassword.Trim() == "")
            {
                ShowErrorMessage(Translations.FillAllFields);
                return;
            }
            if (AskEmail && !InputValidator.ValidateEmail(Email))
            {
                ShowErrorMessage(Translations.EmailInvalid);
                return;
            }
            if (Password != ConfirmPassword)
            {
                ShowErrorMessage(Translations.PasswordsDontMatch);
                return;
            }

            // The finally block hides the busy dialog on every exit, including the early returns
            // after a failed server call.
            SetBusy(true);
            try
            {
                if (_validationType == AccountValidationType.NewUser)
                {
                    var user = JsonConvert.DeserializeObject<RegistrationUser>(_checkValidation);
                    // The account's username is the trimmed e-mail the user typed, which overrides
                    // any username in the incoming JSON.
                    user.Username = Email.Trim();
                    var registered = await _webService.RegisterNewUser(user);
                    if (!registered.Success)
                    {
                        ShowErrorMessage(registered.ErrorMessage);
                        return;
                    }
                    // The code screen gets the username, the chosen password and the server's
                    // success text as one JSON string.
                    var validation = new PasswordValidationReset(user.Username) { Password = Password, ResponseText = registered.SuccessMessage };
                    ShowViewModel<CustomerValidationViewModel>(new { accountValidationType = AccountValidationType.NewUser, checkValidation = JsonConvert.SerializeObject(validation) });
                    return;
                }

                // Both remaining types carry a PasswordValidationReset, and the new password is
                // added to it here.
                var reset = JsonConvert.DeserializeObject<PasswordValidationReset>(_checkValidation);
                reset.Password = Password;
                if (_validationType == AccountValidationType.ByLicensePlate)
                {
                    // No server call is made here; the code screen receives the reset with its
                    // password.
                    ShowViewModel<CustomerValidationViewModel>(new { accountValidationType = AccountValidationType.ByLicensePlate, checkValidation = JsonConvert.SerializeObject(reset) });
                    return;
                }

                // A forgotten password: the validated code sets the new one, then the user signs in.
                if (!(await _webService.ValidatePasswordReset(reset)).Success)
                {
                    ShowErrorMessage(Translations.PasswordResetFailure);
                    return;
                }
                // Signs in with the new password; a failure here comes after the reset has already
                // succeeded.
                if (!await _modelFacade.LoginAndFetchData(reset.Username, Password))
                {
                    ShowErrorMessage(Translations.LoginFailure);
                    return;
                }
                // A signed-in user is no longer a guest, so the flag is cleared before routing to
                // dealer selection or the main screen.
                Settings.IsGuest = false;
                ShowDealerSelectionOrMainScreen();
            }
            finally
            {
                SetBusy(false);
            }
        }

        /// <summary>
        /// The text is set before ShowError, so the message is already in place when the error
        /// becomes visible.
        /// </summary>
        void ShowErrorMessage(string message)
        {
            ErrorMessage = message;
            ShowError = true;
        }
    }
}
