using System;
using System.IO;
using System.Linq;
using MvvmCross.Platform;
using MyDealer.Server;
using RaldaNix.MyDealer.Core;
using RaldaNix.MyDealer.Core.Helpers;
using RaldaNix.MyDealer.Host;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;

namespace RaldaNix.MyDealer.Tests
{
    /// <summary>
    /// The backend stand-in started in-process on a free loopback port, with the app pointed at it.
    /// </summary>
    static class TestServer
    {
        static readonly Lazy<Backend> _backend = new Lazy<Backend>(() =>
        {
            var backend = new Backend(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            var app = BackendServer.Build(new[] { "--urls", "http://127.0.0.1:0" }, backend);
            app.StartAsync().GetAwaiter().GetResult();
            var url = app.Urls.First();
            Environment.SetEnvironmentVariable("MYDEALER_API_URL", url);
            Environment.SetEnvironmentVariable("MYDEALER_PUSH_URL", url);
            return backend;
        });

        public static Backend Backend => _backend.Value;

        public const string Username = "jan.peeters@example.com";
        public const string Password = "Secret123";

        /// <summary>
        /// The app's services as App.Initialize registers them, on a signed-out device.
        /// </summary>
        public static IModelFacade Facade()
        {
            _ = Backend;
            Boot.InitPlatform();
            new OAuthSessionReset().Clear();
            Settings.InitialSyncDone = false;
            Settings.UserDealers = string.Empty;
            Settings.Language = "nl-BE";
            Backend.FindUser(Username).Dealers.Clear();
            new App().Initialize();
            return Mvx.Resolve<IModelFacade>();
        }

        /// <summary>
        /// Launches the app as the head does, signed in and synced first when asked, and waits
        /// for its first screen.
        /// </summary>
        public static Screen Launch(bool signedIn, Core.Helpers.PushNotification push = null, params int[] dealers)
        {
            var facade = Facade();
            Backend.FindUser(Username).Dealers.AddRange(dealers);
            if (signedIn)
                Xunit.Assert.True(facade.LoginAndFetchData(Username, Password).GetAwaiter().GetResult());
            var screen = new Screen(Boot.Start(push));
            screen.Settle();
            return screen;
        }

        /// <summary>
        /// Carries out a command of the screen with the given console input (dialog answers) and
        /// returns what it printed, then the page it settled on.
        /// </summary>
        public static string Do(this Screen screen, string command, string input = "")
        {
            var output = new StringWriter();
            var (oldOut, oldIn) = (Console.Out, Console.In);
            Console.SetOut(output);
            Console.SetIn(new StringReader(input));
            try
            {
                screen.Execute(command);
                var page = screen.Settle();
                return output + page;
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }
        }

        /// <summary>
        /// The view model of the page on top.
        /// </summary>
        public static T Top<T>(this Screen screen) => Xunit.Assert.IsType<T>(screen.TopPage.BindingContext);

        /// <summary>
        /// Runs a command of the view model on top, as its button would, and waits for the screen.
        /// </summary>
        public static string Run(this Screen screen, System.Windows.Input.ICommand command, object parameter = null)
        {
            lock (HeadlessForms.MainThread)
                command.Execute(parameter);
            return screen.Settle();
        }

        /// <summary>
        /// Types a code on the keypad of the code screen.
        /// </summary>
        public static string EnterCode(this Screen screen, string code)
        {
            var validation = screen.Top<CustomerValidationViewModel>();
            foreach (var digit in code)
                validation.NumberCommand.Execute(digit.ToString());
            return screen.Settle();
        }

        /// <summary>
        /// Taps the numbered control whose line shows the text.
        /// </summary>
        public static string TapOn(this Screen screen, string text, string input = "")
        {
            var line = screen.Settle().Split('\n').First(l => l.Contains(text) && System.Text.RegularExpressions.Regex.IsMatch(l, "^ ?\\d+\\. "));
            return screen.Do("tap " + line.Trim().Split('.')[0], input);
        }

        /// <summary>
        /// Launches signed in and opens a screen from the side menu, by its menu item's name.
        /// </summary>
        public static Screen OpenFromMenu(string item, params int[] dealers) => Launch(signedIn: true, null, dealers).OpenFromMenu(item);

        /// <summary>
        /// Opens a screen from the side menu, by its menu item's name.
        /// </summary>
        public static Screen OpenFromMenu(this Screen screen, string item)
        {
            screen.TapOn("[menu]");
            screen.Do($"pick 1 {screen.Top<MainMenuViewModel>().MenuItems.FindIndex(m => m.Name == item)}");
            return screen;
        }

        class OAuthSessionReset : OAuthSession
        {
            public void Clear() => UpdateSession(string.Empty, string.Empty, string.Empty, 0);
        }
    }
}
