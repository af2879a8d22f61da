using System;
using System.IO;
using System.Linq;
using MvvmCross.Platform;
using MyDealer.Server;
using RaldaNix.MyDealer.Core;
using RaldaNix.MyDealer.Core.Helpers;
using RaldaNix.MyDealer.Host;
using Xamarin.Forms;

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
            new App().Initialize();
            return Mvx.Resolve<IModelFacade>();
        }

        /// <summary>
        /// Launches the app as the head does, signed in and synced first when asked, and waits
        /// for its first screen.
        /// </summary>
        public static Screen Launch(bool signedIn, Core.Helpers.PushNotification push = null)
        {
            var facade = Facade();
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
                return output + screen.Settle();
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }
        }

        class OAuthSessionReset : OAuthSession
        {
            public void Clear() => UpdateSession(string.Empty, string.Empty, string.Empty, 0);
        }
    }
}
