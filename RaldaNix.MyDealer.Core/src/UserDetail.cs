using System.Net.Http;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// User profile from JSON. Dealers and Locale can be changed only through the setter methods.
    /// </summary>
    public class UserDetail
    {
        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>The username.</value>
        [JsonProperty("username")]
        public string Username { get; protected set; }

        /// <summary>
        /// Gets the firstname.
        /// </summary>
        /// <value>The firstname.</value>
        [JsonProperty("firstname")]
        public string Firstname { get; protected set; }

        /// <summary>
        /// Gets the lastname.
        /// </summary>
        /// <value>The lastname.</value>
        [JsonProperty("lastname")]
        public string Lastname { get; protected set; }

        /// <summary>
        /// Gets the zip.
        /// </summary>
        /// <value>The zip.</value>
        [JsonProperty("zip")]
        public string Zip { get; protected set; }

        /// <summary>
        /// Gets the locale.
        /// </summary>
        /// <value>The locale.</value>
        [JsonProperty("locale")]
        public string Locale { get; protected set; }

        /// <summary>
        /// Gets the dealers.
        /// </summary>
        /// <value>The dealers.</value>
        [JsonProperty("dealers")]
        public List<Dealer> Dealers { get; protected set; }

        public UserDetail()
        {
            
        }

        public UserDetail(string username, string firstname, string lastname, string zip, string locale, List<Dealer> dealers)
        {
            this.Username = username;
            this.Firstname = firstname;
            this.Lastname = lastname;
            this.Zip = zip;
            this.Locale = locale;
            this.Dealers = dealers;
        }

        /// <summary>
        /// Replaces the whole list with the one passed in; it is not merged.
        /// </summary>
        public void SetSelectedDealers(List<Dealer> selectedDealers)
        {
            Dealers = selectedDealers;
        }

        public void SetLocale(string locale)
        {
            Locale = locale;
        }
    }
}
