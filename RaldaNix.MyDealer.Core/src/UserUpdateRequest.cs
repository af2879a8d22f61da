/*
 * A request that carries a user's first and last name, zip, locale and chosen dealer ids, each
 * tagged with the key it is sent under.
 */
using System.Collections.Generic;

namespace RaldaNix.MyDealer.Core
{
    public class UserUpdateRequest : BaseRequest
    {
        [RequestKey("firstname")]
        public string Firstname { get; protected set; }

        [RequestKey("lastname")]
        public string Lastname { get; protected set; }

        [RequestKey("zip")]
        public string Zip { get; protected set; }
        
        [RequestKey("locale")]
        public string Locale { get; protected set; }

        [RequestKey("dealers")]
        public List<int> Dealers { get; protected set; }

        /// <summary>
        /// Copies the four profile fields from userDetail and stores the dealers list as given; a
        /// null userDetail throws.
        /// </summary>
        public UserUpdateRequest(UserDetail userDetail, List<int> dealers)
        {
            Firstname = userDetail.Firstname;
            Lastname = userDetail.Lastname;
            Zip = userDetail.Zip;
            Locale = userDetail.Locale;
            Dealers = dealers;
        }
    }
}
