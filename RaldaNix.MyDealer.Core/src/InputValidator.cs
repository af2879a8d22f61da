/*
 * Checks with one regular expression whether a trimmed string looks like an e-mail address.
 */
using System;
using System.Text.RegularExpressions;

namespace RaldaNix.MyDealer.Core
{
    public static class InputValidator
    {
        public static bool ValidateEmail(string sEmail)
        {
            Match match = Regex.Match(sEmail.Trim(), @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            return match.Success;
        }
    }
}
