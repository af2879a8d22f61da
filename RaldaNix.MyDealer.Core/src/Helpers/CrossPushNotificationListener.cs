/*
 * Receives push notification callbacks from the PushNotification plugin and turns them into in-app
 * navigation. OnMessage copies the payload into PushNotification objects. While
 * Settings.AppIsOpened is true, it asks the user to confirm, then opens a news or events screen
 * chosen from Category and CategoryId. OnRegistered passes the device token to IModelFacade and
 * logs whether that succeeded. PushNotification.Current holds the latest payload as static state.
 */
using Acr.UserDialogs;
using RaldaNix.MyDealer.Core.Services.Interfaces;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using PushNotification.Plugin;
using PushNotification.Plugin.Abstractions;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core.Helpers
{
    public class PushNotification
    {
        public string Message { get; set; }
        public string Alert { get; set; }
        public string Category { get; set; }
        public string CategoryId { get; set; }

        public static PushNotification Current { get; set; }
    }

    public class PushMessage
    {
        public const string message = "push_message";
    }

    public class CrossPushNotificationListener : MvxNavigatingObject, IPushNotificationListener
    {
        /// <summary>
        /// Latest payload. It is deserialized separately from PushNotification.Current, so the two
        /// are distinct objects with the same values.
        /// </summary>
        public static PushNotification Push;

        public async void OnMessage(JObject values, DeviceType deviceType)
        {
            Push = values.ToObject<PushNotification>();

            PushNotification.Current = values.ToObject<PushNotification>();

            var logger = Mvx.Resolve<IPlatformService>();

            // When the flag is false, the payload is still stored but no dialog or navigation
            // follows.
            if (Settings.AppIsOpened)
            {
                bool confirmed;
                // iOS confirms through Acr.UserDialogs, and other platforms use the platform
                // service's own confirm alert.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    confirmed = await UserDialogs.Instance.ConfirmAsync(Translations.PushMessage);
                }
                else
                {
                    confirmed = await logger.DisplayConfirmAlert("", Translations.PushMessage);
                }

                if (confirmed)
                {
                    // With no article id, the user goes to a list screen. Category "news" in any
                    // casing opens the magazine overview with titleId 1. Any other non-null
                    // category opens events with titleId 2, and a null category shows an error
                    // alert.
                    if (string.IsNullOrEmpty(Push.CategoryId))
                    {
                        logger.Log("CROSSPUSHNOTIFICATION SERVICE: Category ID is null!");

                        if (Push.Category != null)
                        {
                            logger.Log("CROSSPUSHNOTIFICATION SERVICE: Category is not null!");

                            if (Push.Category.ToUpper().Equals("NEWS"))
                            {
                                logger.Log("CROSSPUSHNOTIFICATION SERVICE: going to news overview...");
                                ShowViewModel<OverviewMagazine2ViewModel>(new { titleId = "1" }, PresentationHints.BundlePresentedOnDetail());
                            }
                            else
                            {
                                logger.Log("CROSSPUSHNOTIFICATION SERVICE: going to events overview...");
                                ShowViewModel<EventsViewModel>(new { titleId = "2" }, PresentationHints.BundlePresentedOnDetail()); 
                            }
                        }
                        else
                        {
                            logger.Log("CROSSPUSHNOTIFICATION SERVICE: Category is also null! showing error...");
                            await UserDialogs.Instance.AlertAsync(Translations.PushError);
                        }
                    }
                    else
                    {
                        logger.Log("CROSSPUSHNOTIFICATION SERVICE: Category ID is not null!");

                        // With an article id, only a category equal to NEWS after upper-casing
                        // opens news detail. A null or other category falls through to events
                        // detail, e.g. Category null with CategoryId "42" opens events detail with
                        // articleId "42".
                        if (Push.Category?.ToUpper().Equals("NEWS") == true)
                        {
                            logger.Log("CROSSPUSHNOTIFICATION SERVICE: going to news detail...");
                            ShowViewModel<NewsDetailViewModel>(new { titleId = "1", articleId = Push.CategoryId });
                        }
                        else
                        {
                            logger.Log("CROSSPUSHNOTIFICATION SERVICE: going to events detail...");
                            ShowViewModel<EventsDetailViewModel>(new { titleId = "2", articleId = Push.CategoryId });
                        }
                    }
                }
            }            
        }

        public async void OnRegistered(string token, DeviceType deviceType)
        {
            var logger = Mvx.Resolve<IPlatformService>();

            logger.Log("Push Notification - Device Registered");

            // The result only decides which log line is written, and nothing is retried here.
            var result = await Mvx.Resolve<IModelFacade>().RegisterDeviceToPushService(token);

            if (result)
            {
                logger.Log("Push notification - Device token registered to API");
            }
            else
            {
                logger.Log("Push notification - Error registering device token to API");
            }
        }

        public void OnUnregistered(DeviceType deviceType)
        {
        }

        public void OnError(string message, DeviceType deviceType)
        {
        }

        /// <summary>
        /// Returns true unconditionally, so this listener never suppresses a notification.
        /// </summary>
        public bool ShouldShowNotification()
        {
            return true;
        }
    }
}
