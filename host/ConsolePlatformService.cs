using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RaldaNix.MyDealer.Core.Models.Events;
using RaldaNix.MyDealer.Core.Services.Interfaces;

namespace RaldaNix.MyDealer.Host
{
    /// <summary>
    /// The head's platform service: the log and the calendar go to the console, a confirm is
    /// asked there.
    /// </summary>
    public class ConsolePlatformService : IPlatformService
    {
        public void Log(string msg) => Console.Error.WriteLine($"[log] {msg}");

        public void AddToCalendar(EventDetailItem item)
            => Console.WriteLine($"[calendar] {item.Title} {item.StartDate} - {item.EndDate}");

        public Task<bool> DisplayConfirmAlert(string title, string msg) => UserDialogs.Instance.ConfirmAsync(msg, title);
    }
}
