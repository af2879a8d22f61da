/*
 * Holds request payloads for account flows: code validation, password reset, license check, login
 * and registration. CodeValidationCheck and RegistrationUser name their fields for Newtonsoft
 * JSON. ForgotPasswordCredentials and LicenseCheck use RequestKey names, and
 * ForgotPasswordCredentials passes the app id to BaseRequest. LoginCredentials has no key mapping.
 * Each constructor stores its arguments unchanged.
 */
using System;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    public class CodeValidationCheck
    {
        [JsonProperty("username")]
        public string Username { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("identifier")]
        public String AppId { get; set; }

        public CodeValidationCheck(string username, string code, string appId)
        {
            Username = username;
            Code = code;
            AppId = appId;

        }

        /// <summary>
        /// All three fields are empty strings rather than null, so they serialize as "" instead of
        /// null.
        /// </summary>
        public static CodeValidationCheck EmptyValidationCodeCheck()
        {
            return new CodeValidationCheck("", "", "");
        }

    }


    public class ForgotPasswordCredentials : BaseRequest
    {
        [RequestKey("username")]
        public string Username { get; set; }
        [RequestKey("method")]
        public string Method { get; set; }

        /// <summary>
        /// Mail and Sms are the two delivery values the class offers for Method; the constructor
        /// does not check Method against them.
        /// </summary>
        public const string Mail = "mail";
        public const string Sms = "sms";

        public ForgotPasswordCredentials(string appId, string username, string method)
            : base(appId)
        {
            Username = username;
            Method = method;

        }

    }

    public class LicenseCheck
    {

        [RequestKey("license")]
        public string License { get; set; }

        [RequestKey("identifier")]
        public string AppId { get; set; }

        public LicenseCheck(string appId, string license)
        {
            AppId = appId;
            License = license;
        }
    }

    public class LoginCredentials
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public LoginCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }
    }

    public class RegistrationUser
    {
        [JsonProperty("username")]
        public string Username { get; set; }
        [JsonProperty("firstname")]
        public string Firstname { get; set; }
        [JsonProperty("lastname")]
        public string Lastname { get; set; }
        [JsonProperty("zip")]
        public string Zip { get; set; }
        [JsonProperty("identifier")]
        public string AppId { get; set; }
        [JsonProperty("locale")]
        public string Locale { get; set; }

        /// <summary>
        /// Newtonsoft builds the object through this constructor, matching JSON names to parameters
        /// by name, so the appId-first order here need not match the property order.
        /// </summary>
        [JsonConstructor]
        public RegistrationUser(string appId, string username, string firstname, string lastname, string zip, string locale)
        {
            Username = username;
            Firstname = firstname;
            Lastname = lastname;
            Zip = zip;
            Locale = locale;
            AppId = appId;
        }

        /// <summary>
        /// Only AppId is set; every other field stays null until assigned.
        /// </summary>
        public RegistrationUser(string appId)
        {
            AppId = appId;
        }
    }
}
