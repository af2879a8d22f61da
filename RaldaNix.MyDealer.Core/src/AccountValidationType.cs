/*
 * Lists the three situations in which an account gets validated.
 */
namespace RaldaNix.MyDealer.Core
{
    public enum AccountValidationType
    {
        ForgotPassword,
        NewUser,
        ByLicensePlate
    }
}
