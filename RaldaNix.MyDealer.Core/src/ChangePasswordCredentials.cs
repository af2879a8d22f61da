/*
 * Change-password request: the constructor passes the app id to BaseRequest and stores the user
 * name and both passwords, each tagged with the key it is sent under.
 */
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    public class ChangePasswordCredentials : BaseRequest
    {
        public ChangePasswordCredentials(string userName, string oldPassword, string newPassword, string appId) : base(appId)
        {
            Username = userName;
            OldPassword = oldPassword;
            NewPassword = newPassword;
        }

        [RequestKey("username")]
        public string Username { get; set; }

        [RequestKey("oldpwd")]
        public string OldPassword { get; set; } 

        [RequestKey("newpwd")]
        public string NewPassword { get; set; }
    }
}
