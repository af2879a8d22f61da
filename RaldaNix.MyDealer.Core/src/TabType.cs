/*
 * Names three tab kinds: dealer, language and password.
 */
namespace RaldaNix.MyDealer.Core
{
    public enum TabType
    {
        Dealer,
        Language,
        Password
    }
}
