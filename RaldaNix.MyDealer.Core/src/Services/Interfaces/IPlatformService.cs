/*
 * Per-platform services: message logging, adding an event detail to a calendar, and an awaitable
 * confirm alert yielding a bool.
 */
namespace RaldaNix.MyDealer.Core.Services.Interfaces
{
    using System.Threading.Tasks;

    public interface IPlatformService
    {
        void Log(string msg);
        void AddToCalendar(Models.Events.EventDetailItem item);
        Task<bool> DisplayConfirmAlert(string title, string msg);
    }
}
