/*
 * Guest credentials as a JSON object with "username" and "password" fields, both set together by
 * the constructor.
 */
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    public class GuestUser
    {
        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        public GuestUser(string username, string password)
        {
            Username = username;
            Password = password;
        }
    }
}
