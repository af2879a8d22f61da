/*
 * Starts the app, optionally from a JSON push notification given after --push, drives it with
 * typed commands until input ends, then sends it to sleep.
 */
using System;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var pushIndex = Array.IndexOf(args, "--push");
            var push = pushIndex >= 0 && pushIndex + 1 < args.Length
                ? JsonConvert.DeserializeObject<Core.Helpers.PushNotification>(args[pushIndex + 1])
                : null;
            var app = Boot.Start(push);
            new Screen(app).Run(Console.In);
            app.SendSleep();
        }
    }
}
