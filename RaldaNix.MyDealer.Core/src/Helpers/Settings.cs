/*
 * Persists the login, user profile and sync flags in the platform key-value store exposed by
 * Plugin.Settings. Each property reads its own key with a default (empty string, false or 0) and
 * writes straight through on set, with no in-memory cache. Setting Language also switches the
 * Translations culture. The dealer list is kept as one JSON string, written by SaveUserDealers and
 * read back by GetUserDetailInfo and GetUserDealers.
 */
using RaldaNix.MyDealer.Core.Models.Events;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RaldaNix.MyDealer.Core.Helpers
{
    public static class Settings
    {
        private const string TokenKey = "token_key";
        private const string RefreshTokenKey = "refresh_token_key";
        private const string TokenTypeKey = "token_type_key";
        private const string TokenExpireTimeKey = "token_expire_time";
        private const string UsernameKey = "username_key";
        private const string FirstnameKey = "firstname_key";
        private const string LastnameKey = "lastname_key";
        private const string ZipKey = "zip_key";
        private const string LanguageKey = "language_key";
        private const string SelectedDealersKey = "selected_dealers_key";
        private const string InitialSyncKey = "initial_sync_done";
        private const string RequestSyncKey = "request_sync";
        private const string IsGuestKey = "is_guest";
        private const string DeviceRegistrationKey = "device_registration_key";
        private const string IsOpenedFromPushKey = "opened_from_push";
        private const string AppIsOpenedKey = "app_is_opened";

        /// <summary>
        /// Resolved on every access, so each read and write goes to the current plugin instance.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// The push listener only shows its confirm dialog and navigates while this is true.
        /// </summary>
        public static bool AppIsOpened
        {
            get { return AppSettings.GetValueOrDefault(AppIsOpenedKey, false); }
            set { AppSettings.AddOrUpdateValue(AppIsOpenedKey, value); }
        }

        public static bool OpenedFromPush
        { 
            get { return AppSettings.GetValueOrDefault(IsOpenedFromPushKey, false); }
            set { AppSettings.AddOrUpdateValue(IsOpenedFromPushKey, value); }
        }

        public static string DeviceRegistrationId
        {
            get { return AppSettings.GetValueOrDefault(DeviceRegistrationKey, string.Empty); }
            set { AppSettings.AddOrUpdateValue(DeviceRegistrationKey, value); }
        }

        public static string Token
        {
            get { return AppSettings.GetValueOrDefault(TokenKey, string.Empty); }
            set { AppSettings.AddOrUpdateValue(TokenKey, value); }
        }

        public static string TokenType
        {
            get { return AppSettings.GetValueOrDefault(TokenTypeKey, string.Empty); }
            set { AppSettings.AddOrUpdateValue(TokenTypeKey, value); }
        }

        /// <summary>
        /// Reads 0 when no expiry time has been saved.
        /// </summary>
        public static long TokenExpireTime
        {
            get { return AppSettings.GetValueOrDefault(TokenExpireTimeKey, 0L); }
            set { AppSettings.AddOrUpdateValue(TokenExpireTimeKey, value); }
        }

        public static string RefreshToken
        {
            get { return AppSettings.GetValueOrDefault(RefreshTokenKey, string.Empty); }
            set { AppSettings.AddOrUpdateValue(RefreshTokenKey, value); }
        }

        public static string Username
        {
            get { return AppSettings.GetValueOrDefault(UsernameKey, string.Empty); }
            set { AppSettings.AddOrUpdateValue(UsernameKey, value); }
        }

        public static string Firstname
        {
            get { return AppSettings.GetValueOrDefault(FirstnameKey, string.Empty); }
            set { AppSettings.AddOrUpdateValue(FirstnameKey, value); }
        }

        public static string Lastname
        {
            get { return AppSettings.GetValueOrDefault(LastnameKey, string.Empty); }
            set { AppSettings.AddOrUpdateValue(LastnameKey, value); }
        }

        public static string ZipCode
        {
            get { return AppSettings.GetValueOrDefault(ZipKey, string.Empty); }
            set { AppSettings.AddOrUpdateValue(ZipKey, value); }
        }

        public static string Language
        {
            get { return AppSettings.GetValueOrDefault(LanguageKey, string.Empty); }
            set
            {
                AppSettings.AddOrUpdateValue(LanguageKey, value);
                // Only the first two characters name the culture, e.g. "nl-BE" becomes "nl". The
                // value is already stored before this line runs, so a null or one-character value
                // throws after the new language was saved.
                Translations.Culture = new CultureInfo(value.Substring(0, 2));
            }
        }

        public static string UserDealers
        {
            get { return AppSettings.GetValueOrDefault(SelectedDealersKey, string.Empty); }
            set { AppSettings.AddOrUpdateValue(SelectedDealersKey, value); }
        }

        public static bool InitialSyncDone
        {
            get { return AppSettings.GetValueOrDefault(InitialSyncKey, false); }
            set { AppSettings.AddOrUpdateValue(InitialSyncKey, value); }
        }

        public static bool RequestSync
        {
            get { return AppSettings.GetValueOrDefault(RequestSyncKey, false); }
            set { AppSettings.AddOrUpdateValue(RequestSyncKey, value); }
        }
        
        public static bool IsGuest
        {
            get { return AppSettings.GetValueOrDefault(IsGuestKey, false); }
            set { AppSettings.AddOrUpdateValue(IsGuestKey, value); }
        }

        public static bool SaveUserDetailInfo(UserDetail userDetail)
        {
            if (userDetail == null)
                return false;

            // Fields are written one by one. An exception part way, such as from the Language
            // setter, returns false with the earlier fields already saved and the dealers
            // unchanged.
            try
            {
                Username = userDetail.Username;
                Firstname = userDetail.Firstname;
                Lastname = userDetail.Lastname;
                // A missing zip is stored as an empty string, matching the getter's default.
                ZipCode = userDetail.Zip ?? string.Empty;
                Language = userDetail.Locale;
                // The bool result is ignored. A null or empty dealer list leaves the previously
                // stored dealers in place.
                SaveUserDealers(userDetail.Dealers);
            }
            catch(Exception)
            {
                return false;
            }

            return true;
        }

        public static UserDetail GetUserDetailInfo()
        {
            var userDealers = new List<Dealer>();

            // Blank storage yields an empty list without deserializing.
            if (!string.IsNullOrWhiteSpace(UserDealers))
                userDealers = JsonConvert.DeserializeObject<List<Dealer>>(UserDealers);

            return new UserDetail(Username, Firstname, Lastname, ZipCode, Language, userDealers);
        }

        public static bool SaveUserDealers(List<Dealer> selectedDealers)
        {
            // Null and empty lists return false without touching the stored value.
            if (selectedDealers == null || selectedDealers.Count == 0)
                return false;

            try
            {
                UserDealers = JsonConvert.SerializeObject(selectedDealers);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        public static List<Dealer> GetUserDealers()
        {
            // Unlike GetUserDetailInfo, a deserialization exception here returns null instead of
            // propagating.
            try
            {
                return JsonConvert.DeserializeObject<List<Dealer>>(UserDealers);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
