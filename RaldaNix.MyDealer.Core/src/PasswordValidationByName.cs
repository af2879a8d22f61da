/*
 * Two JSON payloads for password validation that differ only in how the user is named. The first
 * carries a username and the second a user id. Both carry a password, a code and the app
 * identifier under the same JSON keys.
 */
using RaldaNix.MyDealer.Core;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    public class PasswordValidationByName
    {
        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("identifier")]
        public string AppId { get; set; }
    }

    public class PasswordValidationByID
    {
        [JsonProperty("userid")]
        public string UserId { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("identifier")]
        public string AppId { get; set; }
    }
}
