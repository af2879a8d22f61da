// Stand-in for Acr.UserDialogs (not served here): dialogs written to the console; a confirm reads
// its answer (y/n) from the console.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void Alert(string message, string title = null, string okText = null);
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        void ShowSuccess(string message, int timeoutMillis = 0);
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new ConsoleUserDialogs();
    }

    public class ConsoleUserDialogs : IUserDialogs
    {
        public void Alert(string message, string title = null, string okText = null)
            => Console.WriteLine($"[alert] {title}{(title == null ? "" : ": ")}{message}");

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            Alert(message, title, okText);
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            Console.WriteLine($"[confirm] {title}{(title == null ? "" : ": ")}{message} (y/n)");
            var answer = Console.ReadLine();
            return Task.FromResult(answer != null && answer.Trim().StartsWith("y", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// timeoutMillis is ignored and the message is only printed, whereas Acr.UserDialogs shows
        /// a success notice for that time.
        /// </summary>
        public void ShowSuccess(string message, int timeoutMillis = 0) => Console.WriteLine($"[success] {message}");

        /// <summary>Whether the loading dialog is up, for the screen that shows it.</summary>
        public bool IsLoading { get; private set; }

        public void ShowLoading(string title = null)
        {
            IsLoading = true;
            Console.WriteLine("[loading]");
        }

        /// <summary>
        /// Only the flag is cleared and nothing is printed, whereas Acr.UserDialogs removes the
        /// loading dialog.
        /// </summary>
        public void HideLoading() => IsLoading = false;
    }
}
