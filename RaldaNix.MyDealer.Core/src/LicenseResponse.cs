/*
 * License reply that pairs a user id with a response text, mapped to the JSON fields "userid" and
 * "response". The constructor sets both values.
 */
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    public class LicenseResponse
    {

        [JsonProperty("userid")]
        public string UserId { get; set; }

        [JsonProperty("response")]
        public string ResponseText { get; set; }

        public LicenseResponse(string userId, string responseText)
        {
            UserId = userId;
            ResponseText = responseText;
        }
    }
}
