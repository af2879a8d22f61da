/*
 * Lists network states: unknown, none, mobile data, or Wi-Fi.
 */
namespace Quavirel.Plugin.Device.Abstractions
{
    public enum ENetworkStatus
    {
        Unknown,
        NotAvailable,
        ReachableViaWWAN,
        ReachableViaWIFI
    }
}
