/*
 * Runs a two-step registration form and a guest option. In step one, while ShowPostalCode is false
 * and UserInfo is true, the continue command checks the license plate with the web service; a
 * match sends a ByLicensePlate bundle to CredentialsViewModel, and some failures move the form on
 * to step two. In step two the postal code is required, after which the collected RegistrationUser
 * is serialised and sent to CredentialsViewModel as a NewUser bundle. Skipping registration
 * creates a guest account through the web service and logs in at once with the returned
 * credentials. Init must run before the name bindings are used, because it creates the
 * RegistrationUser they read and write.
 */
using System;
using System.Net;
using System.Windows.Input;

using MvvmCross.Core.ViewModels;
using Xamarin.Forms;
using Plugin.Settings.Abstractions;
using Acr.UserDialogs;
using Newtonsoft.Json;

using RaldaNix.MyDealer.Core.Helpers;

namespace RaldaNix.MyDealer.Core {
    public class RegisterViewModel : MvxBaseViewModel {
        #region Fields and properties
        readonly IWebService _webService;

        /// <summary>
        /// Created in Init; FirstName and Name read and write it directly, and step two adds Zip
        /// before it is serialised.
        /// </summary>
        private RegistrationUser _regUser;
        public string TextTitle { get { return Translations.RegisterTitle; } }
        public string TextName { get { return Translations.Name; } }
        public string TextNamePlaceholder { get { return Translations.NamePlaceholder; } }
        public string TextFirstName { get { return Translations.FirstName; } }
        public string TextFirstNamePlaceholder { get { return Translations.FirstNamePlaceholder; } }
        public string TextLicensePlate { get { return Translations.LicensePlate; } }
        public string TextLicensePlatePlaceholder { get { return Translations.LicensePlatePlaceholder; } }
        public string TextPostalCode { get { return Translations.PostalCode; } }
        public string TextPostalCodePlaceholder { get { return Translations.PostalCodePlaceholder; } }
        public string TextFillAllFields { get { return Translations.FillAllFields; } }
        public string TextFillPostal { get { return Translations.FillPostal; } }
        public string TextContinueButton { get { return Translations.CreateAccount; } }
        public string TextSignInButton { get { return Translations.AlreadyHaveAccount; } }
        public string TextSkipButton { get { return Translations.SkipRegistration; } }

        public double LabelFontSize {
            get { 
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

        private bool _userError;
        public bool UserError {
            get {
                return _userError;
            }

            set {
                SetProperty (ref _userError, value);
            }
        }

        private string _userErrorText;
        public string UserErrorText {
            get {
                return _userErrorText;
            }

            set {
                SetProperty (ref _userErrorText, value);
            }
        }

        private bool _postalCodeError;
        public bool PostalCodeError {
            get {
                return _postalCodeError;
            }

            set {
                SetProperty (ref _postalCodeError, value);
            }
        }

        private bool _showPostalCode;
        public bool ShowPostalCode {
            get {
                return _showPostalCode;
            }

            set {
                // UserInfo is read from this flag, so the first step hides as this step shows.
                if (SetProperty (ref _showPostalCode, value))
                    RaisePropertyChanged (nameof (UserInfo));
            }
        }

        /// <summary>
        /// Passes straight through to _regUser without raising a change notification; Name does the
        /// same for the last name.
        /// </summary>
        public string FirstName {
            get {
                return _regUser.Firstname;
            }

            set {
                _regUser.Firstname = value;
            }
        }

        public string Name {
            get {
                return _regUser.Lastname;
            }

            set {
                _regUser.Lastname = value;
            }
        }

        private string _licensePlate = "";
        public string LicensePlate {
            get {
                return _licensePlate;
            }

            set {
                SetProperty (ref _licensePlate, value);
            }
        }

        private string _postalCode = "";
        public string PostalCode {
            get {
                return _postalCode;
            }

            set {
                SetProperty (ref _postalCode, value);
            }
        }

        /// <summary>
        /// Always the opposite of ShowPostalCode, whose setter raises the change for this property;
        /// true shows the step-one fields.
        /// </summary>
        public bool UserInfo {
            get {
                return !ShowPostalCode;
            }
        }
            
        MvxCommand _skipRegistrationCommand;
        public ICommand SkipRegistrationCommand {
            get {
                _skipRegistrationCommand = _skipRegistrationCommand ?? new MvxCommand(SkipRegistrationClickedAction);

                return _skipRegistrationCommand;
            }
        }

        MvxCommand _signInCommand;
        public ICommand SignInCommand {
            get {
                _signInCommand = _signInCommand ?? new MvxCommand(SignInClickedAction);

                return _signInCommand;
            }
        }

        MvxCommand _continueButtonCommand;
        public ICommand ContinueButtonCommand {
            get {
                _continueButtonCommand = _continueButtonCommand ?? new MvxCommand(ContinueButtonClickedAction);

                return _continueButtonCommand;
            }
        }

        #endregion

        #region Init

        public RegisterViewModel(IModelFacade modelFacade, IWebService webService) : base(modelFacade) { 
            _webService = webService;
        }

        public void Init() {
            // Each Init call replaces _regUser, discarding any names entered before it.
            _regUser = new RegistrationUser ("YOUR_APP_ID");
        }

        #endregion

        #region Command Actions

        /// <summary>
        /// Guest flow: registers a guest, then logs in with the username and password returned in
        /// the response. Navigation happens only if both succeed, and any other outcome leaves the
        /// screen as it is with no message.
        /// </summary>
        async void SkipRegistrationClickedAction() {
            try {
                SetBusy (true);

                var registerGuestRequest = new GuestRequest ("YOUR_APP_ID", "nl-BE");

                var response = await _webService.RegisterGuestUser (registerGuestRequest);

                if (response.Success) {
                    var login = await _modelFacade.LoginAndFetchData (response.Response.Username, response.Response.Password);

                    if(login){
                        ShowDealerSelectionOrMainScreen ();
                    }
                }
            } catch (Exception) {
                // The return still runs the finally block, so the busy state is cleared after an
                // exception as well.
                return;  
            } finally {
                SetBusy (false);
            }
        }

        void SignInClickedAction() {
            ShowViewModel<LoginViewModel>();
        }

        async void ContinueButtonClickedAction() {
            // ShowPostalCode tells which step the form is on; ValidateInput sets it during step
            // one.
            if (ShowPostalCode) {
                // Zip is copied before the check, so a blank postal code is stored on the user
                // even when the step stops at the error.
                _regUser.Zip = PostalCode;

                if (PostalCode.Trim () == "") {
                    PostalCodeError = true;
                } else {
                    PostalCodeError = false;
                }

                if (!PostalCodeError) {
                    var regUserJson = JsonConvert.SerializeObject (_regUser);

                    // The whole RegistrationUser, with names and postal code, goes to the
                    // credentials screen as JSON.
                    ShowViewModel<CredentialsViewModel> (new { accountValidationType = AccountValidationType.NewUser, checkValidation = regUserJson });
                }
            } else {
                // Only the license plate is needed to query the server; name and first name are
                // checked later, and only after a failure that is not BadRequest.
                if (LicensePlate.Trim () != string.Empty) {
                        
                    var validationLicense = new LicenseCheck ("YOUR_APP_ID", LicensePlate);

                    SetBusy (true);

                    try {
                        var response = await _webService.CheckLicensePlate (validationLicense);

                        if (response.Success) {
                            // The bundle starts with an empty username and carries the server's
                            // UserId and ResponseText to the next screen.
                            var resultBundle = JsonConvert.SerializeObject(new PasswordValidationReset(""){ UserId = response.Response.UserId, ResponseText = response.Response.ResponseText});
                            ShowViewModel<CredentialsViewModel> (new { accountValidationType = AccountValidationType.ByLicensePlate, checkValidation = resultBundle});
                        }
                        else {
                            // BadRequest shows the server's message under the form and keeps the
                            // form on step one.
                            if(response.code == HttpStatusCode.BadRequest){
                                UserError = true;
                                UserErrorText = response.ErrorMessage; 
                            }else if (ValidateInput ()) {
                                // Busy is cleared before the alert is awaited, because the finally
                                // block runs only after the dialog is dismissed.
                                SetBusy (false);

                                UserError = false;
                                await UserDialogs.Instance.AlertAsync(Translations.PostalCodeEmpty, Translations.PostalCode, Translations.OK);
                            } else {
                                // Missing names only raise the error flag here; UserErrorText
                                // keeps whatever value it had before.
                                UserError = true;
                            }
                        }
                    } catch (Exception) {
                        return;  
                    } finally {
                        SetBusy (false);
                    }
                } else {
                    UserError = true;
                    UserErrorText = TextFillAllFields;
                }
            }
        }

        /// <summary>
        /// Has a side effect: the result is assigned to ShowPostalCode, so true moves the form to
        /// step two. Example: name "A", first name "B" and plate "X1" give true, hide the step-one
        /// fields and show the postal code field; a blank first name gives false and keeps step
        /// one.
        /// </summary>
        bool ValidateInput() {
            return ShowPostalCode = (Name.Trim() != "" && FirstName.Trim() != "" && LicensePlate.Trim () != "");
        }

        #endregion
    }
}
