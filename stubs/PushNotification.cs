// Stand-in for PushNotification.Plugin (not served here): the listener contract that the app
// implements and the platform head calls.
using Newtonsoft.Json.Linq;

namespace PushNotification.Plugin.Abstractions
{
    public enum DeviceType
    {
        Android,
        iOS,
        WindowsPhone,
        Windows
    }

    public interface IPushNotificationListener
    {
        void OnMessage(JObject values, DeviceType deviceType);
        void OnRegistered(string token, DeviceType deviceType);
        void OnUnregistered(DeviceType deviceType);
        void OnError(string message, DeviceType deviceType);
        bool ShouldShowNotification();
    }
}

namespace PushNotification.Plugin
{
}
