/*
 * Guest request that adds a locale, keyed "locale", to the app identifier stored by BaseRequest.
 */
using Newtonsoft.Json;
using RaldaNix.MyDealer.Core;

namespace RaldaNix.MyDealer.Core
{
    public class GuestRequest : BaseRequest
    {
        [RequestKey("locale")]
        public string Locale { get; set; }

        public GuestRequest(string appid, string locale) : base(appid)
        {
            Locale = locale;
        }
    }
}
