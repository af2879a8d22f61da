/*
 * Drives a five-digit code entry screen. Key presses arrive through NumberCommand and build up
 * CodeEntered one digit at a time, and each change recolours the five digit cells through
 * HandleColors. Init must run before any key press, because it sets the validation type and
 * deserialises the JSON bundle into _checkValidation, which later requests read and update. When
 * the fifth digit lands, the code is sent to the web service along a path chosen by the validation
 * type. Success either forwards the bundle to CredentialsViewModel or logs in through
 * RequestToken, and failure clears the code and raises WrongCodeError with the server's message.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using MvvmCross.Core.ViewModels;
using Xamarin.Forms;
using Acr.UserDialogs;
using Newtonsoft.Json;

using RaldaNix.MyDealer.Core.Helpers;

namespace RaldaNix.MyDealer.Core {    
    public class CustomerValidationViewModel : MvxBaseViewModel {
        #region Fields and properties
        private readonly IWebService _webService;

        /// <summary>
        /// Key value that acts as backspace; the input is lower-cased before the comparison, so "r"
        /// and "R" both remove the last digit.
        /// </summary>
        private const string _removeCharacter = "r";

        private string _textEnterCodeBelow = string.Empty;
        public string TextTitle { get { return Translations.CredentialsTitle; } }
        public string TextBack { get { return Translations.Back; } }
        public string TextEnterCodeBelow {
            get { return _textEnterCodeBelow; }
            set { SetProperty (ref _textEnterCodeBelow, value); }
        }

        /// <summary>
        /// Set in Init and read when the fifth digit is entered, to pick which web call validates
        /// the code.
        /// </summary>
        private AccountValidationType _validationType;
        /// <summary>
        /// Holds the deserialised bundle from Init; NumberEnteredAction writes the entered code
        /// into it before sending, and OnForgotPassword serialises it onward.
        /// </summary>
        private PasswordValidationReset _checkValidation;
        private bool _wrongCodeError;
        public bool WrongCodeError {
            get { return _wrongCodeError; }
            set { SetProperty (ref _wrongCodeError, value); }
        }

        private string _codeEntered = "";

        /// <summary>
        /// Every assignment, including the reset to empty after a rejected code, recolours the
        /// digit cells through HandleColors.
        /// </summary>
        public string CodeEntered {
            get { return _codeEntered; }
            set {
                SetProperty (ref _codeEntered, value);
                HandleColors ();
            }
        }

        private string _errorMessage = "";
        public string ErrorMessage {
            get { return _errorMessage; }
            set { SetProperty (ref _errorMessage, value); }
        }

        private ValidationCodeColor _firstNumberColor = ValidationCodeColor.DefaultValidationCodeColor ();
        public ValidationCodeColor firstNumberColor {
            get { return _firstNumberColor; }
            set { SetProperty (ref _firstNumberColor, value); }
        }

        private ValidationCodeColor _secondNumberColor = ValidationCodeColor.DefaultValidationCodeColor ();
        public ValidationCodeColor secondNumberColor {
            get { return _secondNumberColor; }
            set { SetProperty (ref _secondNumberColor, value); }
        }

        private ValidationCodeColor _thirdNumberColor = ValidationCodeColor.DefaultValidationCodeColor ();
        public ValidationCodeColor thirdNumberColor {
            get { return _thirdNumberColor; }
            set { SetProperty (ref _thirdNumberColor, value); }
        }

        private ValidationCodeColor _fourthNumberColor = ValidationCodeColor.DefaultValidationCodeColor ();
        public ValidationCodeColor fourthNumberColor {
            get { return _fourthNumberColor; }
            set { SetProperty (ref _fourthNumberColor, value); }
        }

        private ValidationCodeColor _fifthNumberColor = ValidationCodeColor.DefaultValidationCodeColor ();
        public ValidationCodeColor fifthNumberColor {
            get { return _fifthNumberColor; }
            set { SetProperty (ref _fifthNumberColor, value); }
        }

        MvxCommand<string> _numberCommand;
        public ICommand NumberCommand {
            get {
                // Created on first read and reused after that, so bindings always get the same
                // command instance.
                _numberCommand = _numberCommand ?? new MvxCommand<string>(NumberEnteredAction);
                return _numberCommand;
            }
        }

        MvxCommand _backCommand;
        public ICommand BackCommand {
            get {
                _backCommand = _backCommand ?? new MvxCommand (() => {
                    // Returns to registration with the BundleClearBackstack presentation hint
                    // rather than simply going back from this screen.
                    ShowViewModel<RegisterViewModel> (null, PresentationHints.BundleClearBackstack);
                });

                return _backCommand;
            }
        }

        #endregion

        #region Init

        public CustomerValidationViewModel(IWebService webService, IModelFacade modelFacade) : base(modelFacade) { 
            _webService = webService;
        }

        public void Init (AccountValidationType accountValidationType, string checkValidation){
            // _checkValidation gets an empty value first and is then replaced by the deserialised
            // bundle; the HandleColors call in between reads only CodeEntered, which is still
            // empty here, so the first cell is marked to enter and the other four get the default
            // colour.
            _checkValidation = PasswordValidationReset.EmptyPasswordValidationCheck();

            HandleColors ();
            _validationType = accountValidationType;
            // The bundle is the JSON string passed by the screen that navigated here; its
            // ResponseText becomes the instruction shown above the digit cells.
            _checkValidation = JsonConvert.DeserializeObject<PasswordValidationReset>(checkValidation);
            TextEnterCodeBelow = _checkValidation.ResponseText;
		}

        #endregion

        #region Command Actions

        /// <summary>
        /// async void command handler: its own try/catch turns a failure in the validation calls
        /// into a cleared busy state and a generic login error alert.
        /// </summary>
        private async void NumberEnteredAction(string number){
            try {
                var codeBefore = CodeEntered;
                // Example: with "123" held, "r" leaves "12"; with nothing held, "r" fails both
                // conditions and nothing changes; with "12345" held, a digit is ignored because
                // the length limit is reached.
                if (number.ToLower () == _removeCharacter.ToLower () && CodeEntered.Length > 0) {
                    CodeEntered = CodeEntered.Substring (0, CodeEntered.Length - 1);
                } else if (number != null && CodeEntered.Length < 5 && number.ToLower () != _removeCharacter) {
                    CodeEntered = string.Concat (CodeEntered, number);
                }

                // Only the key press that completes the fifth digit sends the code, so further
                // presses while five digits are held do not resend it.
                if (CodeEntered.Length == 5 && CodeEntered != codeBefore) {
                    // Busy is set before the awaits; the forgot-password and login paths also
                    // clear it on their own, before navigating or alerting.
                    SetBusy (true);

                    // The code is stored in the bundle so it reaches the request and, on the
                    // forgot-password path, the next screen as well.
                    _checkValidation.Code = CodeEntered;

                    if (_validationType == AccountValidationType.ForgotPassword) {
                        // On this path only the username, the code and the app id are sent, not
                        // the whole bundle.
                        var validationCode = new CodeValidationCheck (_checkValidation.Username, _checkValidation.Code, _checkValidation.AppId);

                        // Success here does not log in; it hands over to CredentialsViewModel
                        // through OnForgotPassword.
                        var result = await _webService.ValidateCode (validationCode);
                        if (result.Success) {
                            OnForgotPassword ();
                        } else {
                            // Clearing the code resets the cells to their start state, so the user
                            // types all five digits again.
                            CodeEntered = string.Empty;
                            ErrorMessage = result.ErrorMessage;
                            WrongCodeError = true;
                        }
                    } else if(_validationType == AccountValidationType.ByLicensePlate){
                        var response = await _webService.ValidatePasswordReset (_checkValidation);
                        if (response.Success) {
                            // On this path the username comes from the server's success message,
                            // while the password still comes from the bundle.
                            var username = response.SuccessMessage;
                            var password = _checkValidation.Password;
                            await RequestToken (username, password);
                        } else {
                            CodeEntered = string.Empty;
                            ErrorMessage = response.ErrorMessage;
                            WrongCodeError = true;
                        }

                    } else {      
                        // Any other validation type sends the same reset request but logs in with
                        // the username and password already in the bundle.
                        var response = await _webService.ValidatePasswordReset (_checkValidation);

                        if (response.Success) {
                            await RequestToken (_checkValidation.Username, _checkValidation.Password);
                        } else {
                            CodeEntered = string.Empty;
                            ErrorMessage = response.ErrorMessage;
                            WrongCodeError = true;
                        }
                    }

                    SetBusy (false);
                }

            } catch (Exception) {
                SetBusy (false);
                await ShowErrorAlert ();
            }
        }

        /// <summary>
        /// Logs in and fetches data with the given credentials. On success the session is marked as
        /// not a guest before navigation; a false result and a thrown exception both end in the
        /// same login failure alert. Exceptions are caught here, so they never reach the caller's
        /// catch.
        /// </summary>
        async Task RequestToken(string username, string password) {
            try {
                var result = await _modelFacade.LoginAndFetchData (username, password);
                SetBusy (false);

                if (result) {
                    Settings.IsGuest = false;

                    ShowDealerSelectionOrMainScreen ();

                } else {
                    await ShowErrorAlert ();
                }

            } catch (Exception) {
                SetBusy (false);
                await ShowErrorAlert ();
            }
        }

        void OnForgotPassword(){
            SetBusy (false);
            var bundle = JsonConvert.SerializeObject (_checkValidation);

            // The serialised bundle now includes the code that was just validated, so the next
            // screen receives it along with the username and app id.
            ShowViewModel<CredentialsViewModel>(new { accountValidationType = AccountValidationType.ForgotPassword, checkValidation = bundle});
        }

        /// <summary>
        /// Shared by the failure paths that have no server message: a false login result and a
        /// thrown exception.
        /// </summary>
        async Task ShowErrorAlert() {
            await UserDialogs.Instance.AlertAsync (Translations.LoginFailure, Translations.Error, Translations.OK);
        }

        #endregion

        /// <summary>
        /// Cells before the current length are marked filled, the cell at that position is marked
        /// to enter, and the rest keep the default colour. Example: length 3 gives cells one to
        /// three filled, cell four to enter and cell five default; length 5 marks all five filled
        /// and none to enter.
        /// </summary>
        void HandleColors(){   
            var filledLenght = CodeEntered.Length;

            // Setting the first cell and resetting the others before the switch produces the start
            // state for length 0, which has no case of its own.
            firstNumberColor = ValidationCodeColor.NumberToEnter ();

            this.fifthNumberColor = fourthNumberColor = thirdNumberColor = secondNumberColor = ValidationCodeColor.DefaultValidationCodeColor ();

            switch (filledLenght) {
               case 1 :
                this.firstNumberColor = ValidationCodeColor.NumberFilled();
                this.secondNumberColor = ValidationCodeColor.NumberToEnter ();
                break;
               case 2 :
                this.secondNumberColor = this.firstNumberColor = ValidationCodeColor.NumberFilled();
                this.thirdNumberColor = ValidationCodeColor.NumberToEnter ();
                break;
               case 3 :
                this.thirdNumberColor = this.secondNumberColor = this.firstNumberColor = ValidationCodeColor.NumberFilled();
                this.fourthNumberColor = ValidationCodeColor.NumberToEnter ();
                break;
               case 4 :
                this.thirdNumberColor = this.fourthNumberColor = this.secondNumberColor = this.firstNumberColor = ValidationCodeColor.NumberFilled();
                this.fifthNumberColor = ValidationCodeColor.NumberToEnter ();
                break;
               case 5 :
                this.fifthNumberColor = this.thirdNumberColor = this.fourthNumberColor = this.secondNumberColor = this.firstNumberColor = ValidationCodeColor.NumberFilled();
                break;
               }
        }
    }
}
