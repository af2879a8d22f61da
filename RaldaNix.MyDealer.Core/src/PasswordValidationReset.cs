/*
 * Password reset payload that has username, user id, password, code and app identifier as JSON
 * fields. ResponseText has no JSON key attribute and no constructor sets it.
 */
using RaldaNix.MyDealer.Core;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    public class PasswordValidationReset
    {
        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("userid")]
        public string UserId { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("identifier")]
        public string AppId { get; set; }

        public string ResponseText { get; set; }


        /// <summary>
        /// Newtonsoft builds instances through this constructor and matches JSON fields to its
        /// parameters by name.
        /// </summary>
        [JsonConstructor]
        public PasswordValidationReset(string username, string password, string code, string appid, string userid)
        {
            Username = username;
            Password = password;
            Code = code;
            AppId = appid;
            UserId = userid;
		}

        /// <summary>
        /// Only the username is set here, and the other four fields become empty strings.
        /// </summary>
        public PasswordValidationReset(string username) : this(username, string.Empty, string.Empty, string.Empty, string.Empty) {}

        /// <summary>
        /// All five fields are empty strings, not null.
        /// </summary>
        public static PasswordValidationReset EmptyPasswordValidationCheck()
        {
            return new PasswordValidationReset("", "", "", "", "");
        }
    }
}
