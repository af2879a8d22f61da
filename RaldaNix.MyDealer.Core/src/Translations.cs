/*
 * Serves the app's user-interface strings in Dutch, French and English from a table held in
 * memory. The static constructor creates an empty string table and an empty language list, and
 * Load fills both once, before any member of the class is first used. Each string property passes
 * its own name as the key to GetString. GetString resolves the requested or current Culture
 * against the language list, falls back to the first listed language when that culture isn't
 * listed, and returns a bracketed marker instead of throwing when a key or text is missing.
 * Culture is shared static state that is read on every property access, so changing it switches
 * all later lookups at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using RaldaNix.MyDealer.Core.Services;

namespace RaldaNix.MyDealer.Core
{
	/// <summary>
	/// Holds only static state, so one culture setting and one string table serve the whole
	/// process.
	/// </summary>
	public static class Translations
	{
		#region Languages, properties and methods

		/// <summary>
		/// Runs once, before the first use of any static member. Both collections must exist before
		/// Load, because Load adds to each of them. If Load throws, for example on a duplicate key,
		/// the runtime wraps the error in a TypeInitializationException, and every later use of the
		/// class fails the same way.
		/// </summary>
		static Translations()
		{
			TranslationItems = new Dictionary<string, Dictionary<string, string>> ();
			// Starts empty. Load adds the supported cultures only after the string table is
			// filled, so the list is complete once the constructor returns.
			Languages = new List<CultureInfo> ();

			Load ();
		}

		/// <summary>
		/// Lists the cultures GetString accepts. List.Contains compares them with CultureInfo
		/// equality, which matches on culture name: a listed "en" matches new CultureInfo("en") but
		/// not "en-US". The first entry is the fallback culture, so after Load the fallback is
		/// Dutch. Replacing or reordering this public list changes which cultures resolve and which
		/// one is the fallback.
		/// </summary>
		public static List<CultureInfo> Languages{ get; set;}

		/// <summary>
		/// Compares the two-letter ISO code with ordinal, case-sensitive string equality, so "fr"
		/// is found but "FR" or "fr-BE" is not. A true result means only that the language code
		/// matches. GetString still matches whole cultures, so a culture such as fr-BE, whose
		/// two-letter name is "fr", is still replaced there by the first listed language.
		/// </summary>
		public static bool IsLanguageAvailable(string twoLetterLanguageName)
		{
			return Languages.FirstOrDefault (l => l.TwoLetterISOLanguageName == twoLetterLanguageName) != null;
		}
			
		/// <summary>
		/// Current UI culture used by every string property. Nothing in this class sets it, so it
		/// stays null until a caller assigns it. While it is null, GetString falls through to the
		/// first listed language.
		/// </summary>
		public static CultureInfo Culture { get ; set; }

		// Keys are the string names, values map the language culture names to the translated strings.
		static Dictionary<string, Dictionary<string, string>> TranslationItems { get; set; }

		/// <summary>
		/// Resolves a key in three steps: pick the culture, find the key's inner dictionary, then
		/// find the entry stored under that culture's name. Every miss returns a marker built from
		/// the resolved culture and the key instead of throwing, so untranslated text appears on
		/// screen rather than crashing the caller.
		/// </summary>
		public static string GetString(string key, CultureInfo culture = null)
		{
			// A null argument means "use the shared Culture". The string properties pass Culture
			// explicitly, so both paths reach the same value.
			if (culture == null) 
			{
				culture = Culture;
			}

			// Any unlisted culture, including null when Culture was never set, is replaced by the
			// first listed language. Example: GetString("Back", new CultureInfo("de")) resolves to
			// "nl" and returns "Terug". If the list were empty, culture would become null, and the
			// ToString call below would throw a NullReferenceException for a known key.
			if (!Languages.Contains (culture)) 
			{
				culture = Languages.FirstOrDefault ();
			}

			Dictionary<string, string> translations;

			// Handles an unknown key, such as a mistyped string passed directly. GetString("Bak")
			// with culture "en" returns "[en]Bak", because the interpolation uses the culture's
			// name.
			if (!TranslationItems.TryGetValue(key, out translations))
			{
				return $"[{culture}]{key}";
			}

			string translation;

			// Inner dictionaries are keyed by culture name, which is what CultureInfo.ToString
			// returns. The names in Languages and in Load must therefore agree exactly. A listed
			// language that has no entry for a key yields the marker, for example "[en]Back".
			if (!translations.TryGetValue (culture.ToString (), out translation))
			{
				return $"[{culture}]{key}";
			}

			// A stored text that is null or empty counts as missing and also yields the marker, so
			// an entry can't deliberately show blank text.
			if (String.IsNullOrEmpty (translation) && translation != "|") 
			{
				return $"[{culture}]{key}";
			}

			// Reached only when the culture, the key and a non-empty text have all resolved.
			return translation;
		}
		#endregion

		#region Strings

		/// <summary>
		/// Each property calls GetString on every read instead of caching the result, so a change
		/// to Culture takes effect on the next read. The nameof key ties the property to its table
		/// entry by name. Renaming the property with a refactoring tool renames the key both here
		/// and in Load. A property with no matching Add in Load returns the "[culture]Name" marker.
		/// </summary>
		public static string AlreadyHaveAccount => GetString (nameof (AlreadyHaveAccount), Culture);
		public static string ApplyFilter => GetString (nameof (ApplyFilter), Culture);
		public static string Back => GetString (nameof (Back), Culture);
		public static string BackToRegistration => GetString (nameof (BackToRegistration), Culture);
		public static string BMW => GetString (nameof (BMW), Culture);
		public static string Cancel => GetString (nameof (Cancel), Culture);
		public static string CarSelectTitle => GetString (nameof (CarSelectTitle), Culture);
		public static string ClearAll => GetString (nameof (ClearAll), Culture);
		public static string Close => GetString (nameof (Close), Culture);
		public static string ConfirmPassword => GetString (nameof (ConfirmPassword), Culture);
		public static string ConfirmPasswordPlaceholder => GetString (nameof (ConfirmPasswordPlaceholder), Culture);
		public static string Concession => GetString (nameof (Concession), Culture);
		public static string Contact => GetString (nameof (Contact), Culture);
		public static string ContactSeller => GetString (nameof (ContactSeller), Culture);
		public static string Continue => GetString (nameof (Continue), Culture);
		public static string CreateAccount => GetString (nameof (CreateAccount), Culture);
		public static string CredentialsTitle => GetString (nameof (CredentialsTitle), Culture);
		public static string CurrentPassword => GetString (nameof (CurrentPassword), Culture);
		public static string DealerTab => GetString (nameof (DealerTab), Culture);
		public static string DealerTitle => GetString (nameof (DealerTitle), Culture);
		public static string DealerUpdateSuccess => GetString (nameof (DealerUpdateSuccess), Culture);
		public static string DealerUpdateFailure => GetString (nameof (DealerUpdateFailure), Culture);
		public static string Done => GetString (nameof (Done), Culture);
		public static string Email => GetString (nameof (Email), Culture);
		public static string EmailInvalid => GetString (nameof (EmailInvalid), Culture);
		public static string EmailPlaceholder => GetString (nameof (EmailPlaceholder), Culture);
		public static string EnterCodeBelow => GetString (nameof (EnterCodeBelow), Culture);
		public static string Error => GetString (nameof (Error), Culture);
		public static string FillAllFields => GetString (nameof (FillAllFields), Culture);
		public static string FillPostal => GetString (nameof (FillPostal), Culture);
		public static string Filter => GetString (nameof (Filter), Culture);
		public static string FiltersEmpty => GetString (nameof (FiltersEmpty), Culture);
		public static string FirstName => GetString (nameof (FirstName), Culture);
		public static string FirstNamePlaceholder => GetString (nameof (FirstNamePlaceholder), Culture);
		public static string ForgotPassword => GetString (nameof (ForgotPassword), Culture);
		public static string GetStarted => GetString (nameof (GetStarted), Culture);
		public static string HistoryTitle => GetString (nameof (HistoryTitle), Culture);
		public static string LanguageTab => GetString (nameof (LanguageTab), Culture);
		public static string LanguageTitle => GetString (nameof (LanguageTitle), Culture);
		public static string LanguageUpdateSuccess => GetString (nameof (LanguageUpdateSuccess), Culture);
		public static string LanguageUpdateFailure => GetString (nameof (LanguageUpdateFailure), Culture);
		public static string LicensePlate => GetString (nameof (LicensePlate), Culture);
		public static string LicensePlatePlaceholder => GetString (nameof (LicensePlatePlaceholder), Culture);
		public static string LoadMore => GetString (nameof (LoadMore), Culture);
		public static string Login => GetString (nameof (Login), Culture);
		public static string LoginTitle => GetString (nameof (LoginTitle), Culture);
		public static string LoginFailure => GetString (nameof (LoginFailure), Culture);
		public static string MagazineTitle => GetString (nameof (MagazineTitle), Culture);
		public static string Menu => GetString (nameof (Menu), Culture);
		public static string Mileage => GetString (nameof (Mileage), Culture);
		public static string Name => GetString (nameof (Name), Culture);
		public static string NamePlaceholder => GetString (nameof (NamePlaceholder), Culture);
		public static string NewPassword => GetString (nameof (NewPassword), Culture);
		public static string OK => GetString (nameof (OK), Culture);
		public static string Options => GetString (nameof (Options), Culture);
		public static string Password => GetString (nameof (Password), Culture);
		public static string PasswordPlaceholder => GetString (nameof (PasswordPlaceholder), Culture);
		public static string PasswordResetFailure => GetString (nameof (PasswordResetFailure), Culture);
		public static string PasswordsDontMatch => GetString (nameof (PasswordsDontMatch), Culture);
		public static string PasswordTab => GetString (nameof (PasswordTab), Culture);
		public static string PasswordTitle => GetString (nameof (PasswordTitle), Culture);
		public static string PasswordUpdateSuccess => GetString (nameof (PasswordUpdateSuccess), Culture);
		public static string PasswordUpdateFailure => GetString (nameof (PasswordUpdateFailure), Culture);
		public static string PostalCode => GetString (nameof (PostalCode), Culture);
		public static string PostalCodePlaceholder => GetString (nameof (PostalCodePlaceholder), Culture);
		public static string PostalCodeEmpty => GetString (nameof (PostalCodeEmpty), Culture);
		public static string ReadMore => GetString (nameof (ReadMore), Culture);
		public static string RegisterTab => GetString (nameof (RegisterTab), Culture);
		public static string RegisterTitle => GetString (nameof (RegisterTitle), Culture);
		public static string SaveDealers => GetString (nameof (SaveDealers), Culture);
		public static string SaveLanguage => GetString (nameof (SaveLanguage), Culture);
		public static string SavePassword => GetString (nameof (SavePassword), Culture);
		public static string Search => GetString (nameof (Search), Culture);
		public static string SecondHandTitle => GetString (nameof (SecondHandTitle), Culture);
		public static string SelectDealers => GetString (nameof (SelectDealers), Culture);
		public static string SettingsTitle => GetString (nameof (SettingsTitle), Culture);
		public static string SkipRegistration => GetString (nameof (SkipRegistration), Culture);
		public static string Specifications => GetString (nameof (Specifications), Culture);
		public static string StockTitle => GetString (nameof (StockTitle), Culture);
		public static string TechnicalSpecifications => GetString (nameof (TechnicalSpecifications), Culture);
		public static string ValidationInfo => GetString (nameof (ValidationInfo), Culture);
		/// <summary>
		/// Has its own key even though its text matches NoHistoryFound in every language, so either
		/// text can change in Load without affecting the other.
		/// </summary>
		public static string NoVehiclesFound => GetString (nameof (NoVehiclesFound), Culture);
		public static string NoHistoryFound => GetString (nameof (NoHistoryFound), Culture);
		public static string PushMessage => GetString (nameof (PushMessage), Culture);
		public static string PushError => GetString (nameof (PushError), Culture);
		public static string SaveEventButtonText => GetString (nameof (SaveEventButtonText), Culture);

		#endregion

		#region Translations

		/// <summary>
		/// Fills the string table, then the language list. Dictionary.Add throws ArgumentException
		/// on a repeated key, so each nameof key may appear only once. Because this runs inside the
		/// static constructor, a duplicate makes the whole class unusable. Every entry here
		/// supplies nl, fr and en, which match the three cultures added at the end.
		/// </summary>
		static void Load()
		{
			// Each entry maps culture names to text, and the order of entries has no effect on
			// lookup. A new string needs both a property above and an Add here that uses the same
			// nameof.
			TranslationItems.Add (nameof (AlreadyHaveAccount), new Dictionary<string, string>
				{
					{"nl", "Ik heb al een account"},
					{"fr", "J'ai déjà un compte"},
					{"en", "I already have an account"},
				});

			TranslationItems.Add (nameof (ApplyFilter), new Dictionary<string, string>
				{
					{"nl", "Filter toepassen"},
					{"fr", "Appliquer filtre"},
					{"en", "Apply filter"},
				});

			TranslationItems.Add (nameof (Back), new Dictionary<string, string>
				{
					{"nl", "Terug"},
					{"fr", "Retour"},
					{"en", "Back"},
				});

			TranslationItems.Add (nameof (BackToRegistration), new Dictionary<string, string>
				{
					{"nl", "Wilt u terugkeren naar de registratiepagina?"},
					{"fr", "Voulez-vous revenir à la page d'inscription?"},
					{"en", "Return to the registration page?"},
				});

			// The text is identical in all three languages, but each language still needs its own
			// entry. Without one, lookups in that language return the marker.
			TranslationItems.Add (nameof (BMW), new Dictionary<string, string>
				{
					{"nl", "BMW"},
					{"fr", "BMW"},
					{"en", "BMW"},
				});

			TranslationItems.Add (nameof (Cancel), new Dictionary<string, string>
				{
					{"nl", "Annuleren"},
					{"fr", "Annuler"},
					{"en", "Cancel"}
				});

			TranslationItems.Add (nameof (CarSelectTitle), new Dictionary<string, string>
				{
					{"nl", "Kies uw voertuig"},
					{"fr", "Choisissez votre voiture"},
					{"en", "Choose your car"}
				});

			TranslationItems.Add (nameof (ClearAll), new Dictionary<string, string>
				{
					{"nl", "Leegmaken"},
					{"fr", "Effacer"},
					{"en", "Clear"},
				});

			TranslationItems.Add (nameof (Close), new Dictionary<string, string>
				{
					{"nl", "Sluiten"},
					{"fr", "Fermer"},
					{"en", "Close"}
				});
			
			TranslationItems.Add (nameof (ConfirmPassword), new Dictionary<string, string>
				{
					{"nl", "Bevestig wachtwoord"},
					{"fr", "Confirmez le mot de passe"},
					{"en", "Confirm password"}
				});

			TranslationItems.Add (nameof (ConfirmPasswordPlaceholder), new Dictionary<string, string>
				{
					{"nl", "Herhaal uw wachtwoord"},
					{"fr", "Retaper votre mot de passe"},
					{"en", "Repeat your password"}
				});

			TranslationItems.Add (nameof (Concession), new Dictionary<string, string>
				{
					{"nl", "Concessie"},
					{"fr", "Concessionnaire"},
					{"en", "Dealership"}
				});

			TranslationItems.Add (nameof (Contact), new Dictionary<string, string>
				{
					{"nl", "Contact"},
					{"fr", "Contact"},
					{"en", "Contact"}
				});

			TranslationItems.Add (nameof (ContactSeller), new Dictionary<string, string>
				{
					{"nl", "Contacteer verkoper"},
					{"fr", "Contacter le vendeur"},
					{"en", "Contact seller"}
				});

			TranslationItems.Add (nameof (Continue), new Dictionary<string, string>
				{
					{"nl", "Ga verder"},
					{"fr", "Continuer"},
					{"en", "Continue"}
				});

			TranslationItems.Add (nameof (CreateAccount), new Dictionary<string, string>
				{
					{"nl", "Maak mijn account aan"},
					{"fr", "Créer mon compte"},
					{"en", "Create my account"}
				});

			TranslationItems.Add (nameof (CredentialsTitle), new Dictionary<string, string>
				{
					{"nl", "Vul uw gegevens in"},
					{"fr", "Entrez vos informations d'identification"},
					{"en", "Enter your information"}
				});

			TranslationItems.Add (nameof (CurrentPassword), new Dictionary<string, string>
				{
					{"nl", "Huidig wachtwoord"},
					{"fr", "Mot de passe actuel"},
					{"en", "Current password"}
				});

			// Like BMW, the same label is stored separately under each culture name so that every
			// listed language resolves it.
			TranslationItems.Add (nameof (DealerTab), new Dictionary<string, string>
				{
					{"nl", "MyDealer"},
					{"fr", "MyDealer"},
					{"en", "MyDealer"}
				});

			TranslationItems.Add (nameof (DealerTitle), new Dictionary<string, string>
				{
					{"nl", "Pas uw concessies bij voorkeur aan"},
					{"fr", "Changez vos concessionnaires préférés"},
					{"en", "Preferred dealerships"}
				});

			TranslationItems.Add (nameof (DealerUpdateSuccess), new Dictionary<string, string>
				{
					{"nl", "Concessies bij voorkeur aangepast"},
					{"fr", "Concessionnaires préférés mis à jour avec succès"},
					{"en", "Preferred dealerships updated"}
				});

			TranslationItems.Add (nameof (DealerUpdateFailure), new Dictionary<string, string>
				{
					{"nl", "Er ging iets mis bij het aanpassen van uw concessies bij voorkeur. Probeer opnieuw"},
					{"fr", "Quelque chose a mal tourné lors de la personnalisation de vos concessionnaires. Essayez à nouveau"},
					{"en", "Something went wrong when updating your preferred dealerships. Please try again."}
				});

			TranslationItems.Add (nameof (Done), new Dictionary<string, string>
				{
					{"nl", "Klaar"},
					{"fr", "Prêt"},
					{"en", "Finish"}
				});

			TranslationItems.Add (nameof (Email), new Dictionary<string, string>
				{
					{"nl", "Email"},
					{"fr", "Email"},
					{"en", "E-mail"}
				});

			TranslationItems.Add (nameof (EmailInvalid), new Dictionary<string, string>
				{
					{"nl", "Geef a.u.b. een geldig email adres in."},
					{"fr", "Entrez une adresse e-mail valide s.v.p."},
					{"en", "Please enter a valid email address"}
				});

			TranslationItems.Add (nameof (EmailPlaceholder), new Dictionary<string, string>
				{
					{"nl", "Geef uw email adres in"},
					{"fr", "Entrer votre Email"},
					{"en", "Enter your email address"}
				});

			TranslationItems.Add (nameof (EnterCodeBelow), new Dictionary<string, string>
				{
					{"nl", "Geef de ontvangen code hier in"},
					{"fr", "Entrez le code que vous avez reçu ici"},
					{"en", "Enter the received code here"}
				});

			TranslationItems.Add (nameof (Error), new Dictionary<string, string>
				{
					{"nl", "Fout"},
					{"fr", "Erreur"},
					{"en", "Error"}
				});

			TranslationItems.Add (nameof (FillAllFields), new Dictionary<string, string>
				{
					{"nl", "Vul alle velden in a.u.b."},
					{"fr", "Remplissez tous les champs s.v.p."},
					{"en", "Please fill in all fields"}
				});

			TranslationItems.Add (nameof (FillPostal), new Dictionary<string, string>
				{
					{"nl", "Vul uw postcode in a.u.b."},
					{"fr", "Remplissez votre code postal s.v.p."},
					{"en", "Please enter your ZIP code"}
				});

			TranslationItems.Add (nameof (Filter), new Dictionary<string, string>
				{
					{"nl", "Filter"},
					{"fr", "Filtre"},
					{"en", "Filter"}
				});

			TranslationItems.Add (nameof (FiltersEmpty), new Dictionary<string, string>
				{
					{"nl", "Gelieve minstens 1 filter te selecteren"},
					{"fr", "S'il vous plaît sélectionner au moins un filtre"},
					{"en", "Please select at least one filter"}
				});

			TranslationItems.Add (nameof (FirstName), new Dictionary<string, string>
				{
					{"nl", "Voornaam"},
					{"fr", "Prénom"},
					{"en", "First Name"}
				});

			TranslationItems.Add (nameof (FirstNamePlaceholder), new Dictionary<string, string>
				{
					{"nl", "Geef uw voornaam in"},
					{"fr", "Remplissez votre prénom"},
					{"en", "Enter your first name"}
				});

			TranslationItems.Add (nameof (ForgotPassword), new Dictionary<string, string>
				{
					{"nl", "Wachtwoord vergeten?"},
					{"fr", "Oublié votre mot de passe?"},
					{"en", "Forgot your password?"}
				});

			TranslationItems.Add (nameof (GetStarted), new Dictionary<string, string>
				{
					{"nl", "Ga van start"},
					{"fr", "Commence"},
					{"en", "Get started"}
				});

			TranslationItems.Add (nameof (HistoryTitle), new Dictionary<string, string>
				{
					{"nl", "Geschiedenis"},
					{"fr", "Histoire"},
					{"en", "History"}
				});

			TranslationItems.Add (nameof (LanguageTab), new Dictionary<string, string>
				{
					{"nl", "Taal"},
					{"fr", "Langue"},
					{"en", "Language"}
				});

			TranslationItems.Add (nameof (LanguageTitle), new Dictionary<string, string>
				{
					{"nl", "Stel uw taal in"},
					{"fr", "Changez votre langue"},
					{"en", "Set your language"}
				});

			TranslationItems.Add (nameof (LanguageUpdateSuccess), new Dictionary<string, string>
				{
					{"nl", "Taal aangepast"},
					{"fr", "Langue mise à jour avec succès"},
					{"en", "Successfully updated preferred language"}
				});

			TranslationItems.Add (nameof (LanguageUpdateFailure), new Dictionary<string, string>
				{
					{"nl", "Er ging iets mis bij het aanpassen van uw taal. Probeer opnieuw."},
					{"fr", "Quelque chose a mal tourné lors de la personnalisation de votre langue. Essayez à nouveau."},
					{"en", "Something went wrong when updating your preferred language. Please try again."}
				});

			TranslationItems.Add (nameof (LicensePlate), new Dictionary<string, string>
				{
					{"nl", "Nummerplaat"},
					{"fr", "Plaque d'immatriculation"},
					{"en", "License plate"}
				});
			
			TranslationItems.Add (nameof (LicensePlatePlaceholder), new Dictionary<string, string>
				{
					{"nl", "Geef uw nummerplaat in"},
					{"fr", "Remplissez votre plaque d'immatriculation"},
					{"en", "Enter your license plate"}
				});

			TranslationItems.Add (nameof (LoadMore), new Dictionary<string, string>
				{
					{"nl", "Meer laden"},
					{"fr", "Voir plus"},
					{"en", "Load more"}
				});

			TranslationItems.Add (nameof (Login), new Dictionary<string, string>
				{
					{"nl", "Aanmelden"},
					{"fr", "Connectez-vous"},
					{"en", "Sign in"}
				});

			// Constants.AppTitle is read when Load runs and is stored inside the finished text.
			// Later lookups return that stored string and do not read AppTitle again.
			TranslationItems.Add (nameof (LoginTitle), new Dictionary<string, string>
				{
					{"nl", $"Aanmelden bij {Constants.AppTitle}."},
					{"fr", $"Connectez-vous a {Constants.AppTitle}"},
					{"en", $"Join {Constants.AppTitle}"}
				});

			TranslationItems.Add (nameof (LoginFailure), new Dictionary<string, string>
				{
					{"nl", "Er ging iets mis bij het valideren van uw login. Probeer opnieuw."},
					{"fr", "Il y avait un problème de validation de votre connexion. Essayez une nouvelle recherche."},
					{"en", "There was a problem validating your login. Please try again."}
				});

			TranslationItems.Add (nameof (MagazineTitle), new Dictionary<string, string>
				{
					{"nl", "Nieuws"},
					{"fr", "Nouvelles"},
					{"en", "News"}
				});

			TranslationItems.Add (nameof (Menu), new Dictionary<string, string>
				{
					{"nl", "Menu"},
					{"fr", "Menu"},
					{"en", "Menu"}
				});

			TranslationItems.Add (nameof (Mileage), new Dictionary<string, string>
				{
					{"nl", "Kilometerstand"},
					{"fr", "Kilométrage"},
					{"en", "Mileage"}
				});

			TranslationItems.Add (nameof (Name), new Dictionary<string, string>
				{
					{"nl", "Naam"},
					{"fr", "Nom"},
					{"en", "Name"}
				});

			TranslationItems.Add (nameof (NamePlaceholder), new Dictionary<string, string>
				{
					{"nl", "Geef uw naam in"},
					{"fr", "Remplissez votre nom"},
					{"en", "Enter your name"}
				});

			TranslationItems.Add (nameof (NewPassword), new Dictionary<string, string>
				{
					{"nl", "Nieuw wachtwoord"},
					{"fr", "Nouveau mot de passe"},
					{"en", "New password"}
				});

			TranslationItems.Add (nameof (OK), new Dictionary<string, string>
				{
					{"nl", "Ok"},
					{"fr", "OK"},
					{"en", "OK"}
				});

			TranslationItems.Add (nameof (Options), new Dictionary<string, string>
				{
					{"nl", "Opties"},
					{"fr", "Options"},
					{"en", "Options"}
				});

			TranslationItems.Add (nameof (Password), new Dictionary<string, string>
				{
					{"nl", "Wachtwoord"},
					{"fr", "Mot de passe"},
					{"en", "Password"}
				});
		
			TranslationItems.Add (nameof (PasswordPlaceholder), new Dictionary<string, string>
				{
					{"nl", "Geef uw wachtwoord in"},
					{"fr", "Remplissez votre mot de passe"},
					{"en", "Enter your password"}
				});

			TranslationItems.Add (nameof (PasswordResetFailure), new Dictionary<string, string>
				{
					{"nl", "Er ging iets mis bij het resetten van uw wachtwoord. Probeer opnieuw."},
					{"fr", "Une erreur s'est produite lors de la réinitialisation de votre mot de passe. S'il vous plaît essayer à nouveau."},
					{"en", "There was a problem resetting your password. Please try again."}
				});

			TranslationItems.Add (nameof (PasswordsDontMatch), new Dictionary<string, string>
				{
					{"nl", "Wachtwoorden komen niet overeen"},
					{"fr", "Les mots de passe ne correspondent pas"},
					{"en", "Passwords do not match"}
				});

			// Uses the same texts as Password but a separate key, so the tab label and the field
			// label can be changed independently.
			TranslationItems.Add (nameof (PasswordTab), new Dictionary<string, string>
				{
					{"nl", "Wachtwoord"},
					{"fr", "Mot de passe"},
					{"en", "Password"}
				});

			TranslationItems.Add (nameof (PasswordTitle), new Dictionary<string, string>
				{
					{"nl", "Wijzig uw wachtwoord"},
					{"fr", "Changez votre mot de passe"},
					{"en", "Change your password"}
				});

			TranslationItems.Add (nameof (PasswordUpdateSuccess), new Dictionary<string, string>
				{
					{"nl", "Wachtwoord succesvol gewijzigd"},
					{"fr", "Mot de passe mis à jour avec succès"},
					{"en", "Password successfully updated"}
				});

			TranslationItems.Add (nameof (PasswordUpdateFailure), new Dictionary<string, string>
				{
					{"nl", "Er ging iets mis bij het aanpassen van uw wachtwoord. Probeer opnieuw."},
					{"fr", "Quelque chose a mal tourné lors de la personnalisation de votre mot de passe. Essayez à nouveau."},
					{"en", "Something went wrong updating your password. Please try again."}
				});

			TranslationItems.Add (nameof (PostalCode), new Dictionary<string, string>
				{
					{"nl", "Postcode"},
					{"fr", "Code postal"},
					{"en", "Zip"}
				});

			TranslationItems.Add (nameof (PostalCodePlaceholder), new Dictionary<string, string>
				{
					{"nl", "Geef uw postcode in"},
					{"fr", "Remplissez votre code postal"},
					{"en", "Enter your zip"}
				});

			TranslationItems.Add (nameof (PostalCodeEmpty), new Dictionary<string, string>
				{
					{"nl", "Geef a.u.b. uw postcode in, zo kunnen wij uw dichtstbijzijnde concessie vinden."},
					{"fr", "Entrez votre code postal si vous s'il vous plaît, afin que nous puissions trouver votre revendeur le plus proche"},
					{"en", "Give fill in your zip so we can find your nearest dealer"}
				});

			TranslationItems.Add (nameof (ReadMore), new Dictionary<string, string>
				{
					{"nl", "Lees meer"},
					{"fr", "Lire la suite"},
					{"en", "Read more"}
				});

			TranslationItems.Add (nameof (RegisterTab), new Dictionary<string, string>
				{
					{"nl", "Registreer"},
					{"fr", "S’inscrire"},
					{"en", "Register"}
				});
			
			// Like LoginTitle, this interpolates Constants.AppTitle once, during the static
			// constructor.
			TranslationItems.Add (nameof (RegisterTitle), new Dictionary<string, string>
				{
					{"nl", $"Registreer uzelf bij {Constants.AppTitle}"},
					{"fr", $"S'inscrire à {Constants.AppTitle}"},
					{"en", $"Register at {Constants.AppTitle}"}
				});

			// SaveDealers and SaveLanguage store identical texts under different keys, so each
			// button label can be edited without changing the other.
			TranslationItems.Add (nameof (SaveDealers), new Dictionary<string, string>
				{
					{"nl", "Opslaan"},
					{"fr", "Enregistrer"},
					{"en", "Save"}
				});

			TranslationItems.Add (nameof (SaveLanguage), new Dictionary<string, string>
				{
					{"nl", "Opslaan"},
					{"fr", "Enregistrer"},
					{"en", "Save"}
				});

			TranslationItems.Add (nameof (SavePassword), new Dictionary<string, string>
				{
					{"nl", "Wijzig wachtwoord"},
					{"fr", "Changez votre mot de passe"},
					{"en", "Change password"}
				});

			TranslationItems.Add (nameof (Search), new Dictionary<string, string>
				{
					{"nl", "Zoeken"},
					{"fr", "Chercher"},
					{"en", "Search"}
				});

			TranslationItems.Add (nameof (SecondHandTitle), new Dictionary<string, string>
				{
					{"nl", "Tweedehands"},
					{"fr", "Voitures d’occasion"},
					{"en", "Second-hand"}
				});

			TranslationItems.Add (nameof (SelectDealers), new Dictionary<string, string>
				{
					{"nl", "Selecteer uw concessies bij voorkeur"},
					{"fr", "Sélectionnez vos concessionnaires préférés"},
					{"en", "Select preferred dealerships"}
				});

			TranslationItems.Add (nameof (SettingsTitle), new Dictionary<string, string>
				{
					{"nl", "Instellingen"},
					{"fr", "Paramètres"},
					{"en", "Settings"}
				});

			TranslationItems.Add (nameof (SkipRegistration), new Dictionary<string, string>
				{
					{"nl", "Sla registratie over"},
					{"fr", "Sauter l'inscription"},
					{"en", "Skip registration"}
				});

			TranslationItems.Add (nameof (Specifications), new Dictionary<string, string>
				{
					{"nl", "Specificaties"},
					{"fr", "Spécifications"},
					{"en", "Specifications"}
				});

			TranslationItems.Add (nameof (StockTitle), new Dictionary<string, string>
				{
					{"nl", "Stockwagens"},
					{"fr", "Stock cars"},
					{"en", "Stock Cars"}
				});

			TranslationItems.Add (nameof (TechnicalSpecifications), new Dictionary<string, string>
			{
				{"nl", "Technische specificaties"},
				{"fr", "Spécifications techniques"},
				{"en", "Technical specifications"}
			});

			// The text stops after "sent to", with no trailing space or punctuation. GetString
			// returns it unchanged, exactly as stored here.
			TranslationItems.Add (nameof (ValidationInfo), new Dictionary<string, string>
				{
					{"nl", "Er is een validatiecode verzonden naar"},
					{"fr", "Il y a un code de validation envoyé à"},
					{"en", "A validation code was sent to"}
				});

			TranslationItems.Add (nameof (NoVehiclesFound), new Dictionary<string, string>
				{
					{"nl", "Geen resultaten"},
					{"fr", "Pas de résultats"},
					{"en", "No results"}
				});

			// Same texts as NoVehiclesFound, kept under its own key.
			TranslationItems.Add (nameof (NoHistoryFound), new Dictionary<string, string>
				{
					{"nl", "Geen resultaten"},
					{"fr", "Pas de résultats"},
					{"en", "No results"}
				});

			TranslationItems.Add (nameof (PushMessage), new Dictionary<string, string>
				{
					{"nl", "U heeft een nieuw bericht ontvangen. Toon bericht?"},
					{"fr", "Vous avez reçu un nouveau message. Afficher message?"},
					{"en", "You have received a new message. Show message?"}
				});

			TranslationItems.Add (nameof (PushError), new Dictionary<string, string>
				{
					{"nl", "Er liep iets mis bij het tonen van het bericht"},
					{"fr", "Quelque chose a mal tourné tout en affichant le message."},
					{"en", "Something went wrong while displaying the message"}
				});

			// Last table entry. The language list is filled only after all the Add calls, so
			// nothing in Load itself depends on Languages. Callers see both collections complete,
			// because the static constructor finishes before any member can be used.
			TranslationItems.Add (nameof (SaveEventButtonText), new Dictionary<string, string>
					{
						{ "nl", "Voeg event toe aan kalender" },
						{ "fr", "Ajoutez evenement" },
						{ "en", "Add event to calendar" }
					});

			// Supported languages, need to explicitly add them
			Languages.Add (new CultureInfo ("nl"));
			// Added after "nl", so Dutch stays first and remains the fallback in GetString.
			// Inserting another language ahead of it would change the fallback for every unlisted
			// culture.
			Languages.Add (new CultureInfo ("fr"));
			// Adding another language also needs a text under its culture name in every entry
			// above. Otherwise lookups in that language return "[name]Key" markers.
			Languages.Add (new CultureInfo ("en"));
		}
		#endregion
	}
}
