/*
 * Picks the first screen at launch and first makes a refused refresh token lead back to login. A
 * non-null parameter is read as a push notification, and its target opens over the main view.
 * Without a parameter, the main view opens once the initial sync is done and registration opens
 * otherwise. The push and synced paths both set RequestSync.
 */
using RaldaNix.MyDealer.Core.Helpers;

using RaldaNix.MyDealer.Core.Services.Interfaces;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace RaldaNix.MyDealer.Core
{
    public class CustomAppStart : MvxNavigatingObject, IMvxAppStart
    {
        public void Start(object parameter)
        {
            var logger = Mvx.Resolve<IPlatformService>();
            logger.Log("CUSTOM APP START: start ");
            // A session whose refresh token is refused goes back to the login screen.
            Mvx.Resolve<IModelFacade>().RefreshTokenExpired = () => Xamarin.Forms.Device.BeginInvokeOnMainThread(() => ShowViewModel<LoginViewModel>(null, PresentationHints.BundleClearBackstack));
            // Current is cleared only after navigation has used the notification, so the next
            // launch with no parameter follows the other branches.
            if (parameter != null)
            {
                Settings.RequestSync = true;
                var push = parameter as Helpers.PushNotification;
                NavigateFromPushNotification(push, logger);
                Helpers.PushNotification.Current = null;
            }
            else if (Settings.InitialSyncDone)
            {
                Settings.RequestSync = true;
                ShowViewModel<MvxBaseMDViewModel>();
            }
            else
            {
                ShowViewModel<RegisterViewModel>();
            }
        }

        /// <summary>
        /// The main view is always shown first so that the overview or detail is presented on top
        /// of it. Without a CategoryId, the Category text picks an overview: "news" in any case
        /// opens the magazine overview with titleId "1", any other text opens events with titleId
        /// "2", and a null Category only logs. With a CategoryId, it is passed as articleId to the
        /// news or events detail.
        /// </summary>
        void NavigateFromPushNotification(Helpers.PushNotification push, IPlatformService logger)
        {
            ShowViewModel<MvxBaseMDViewModel>();
            if (string.IsNullOrEmpty(push.CategoryId))
            {
                logger.Log("CUSTOM APP START: Category ID is null!");
                if (push.Category != null) {
                    logger.Log("CUSTOM APP START: Category is not null!");
                    if (push.Category.ToUpper().Equals("NEWS"))
                    {
                        logger.Log("CUSTOM APP START: going to news overview...");

                        ShowViewModel<OverviewMagazine2ViewModel>(new { titleId = "1" }, PresentationHints.BundlePresentedOnDetail(false, true));
                    }
                    else
                    {
                        logger.Log("CUSTOM APP START: going to events overview...");

                        ShowViewModel<EventsViewModel>(new { titleId = "2" }, PresentationHints.BundlePresentedOnDetail(false, true));
                    }
                } else {
                    logger.Log("CUSTOM APP START: Category is also null! showing error...");
                }
            }
            else
            {
                logger.Log("CUSTOM APP START: Category ID is not null!");
                // An id without a category opens the events detail, as every other category does.
                if (push.Category?.ToUpper().Equals("NEWS") == true)
                {
                    logger.Log("CUSTOM APP START: going to news detail...");

                    //Load the news detail
                    ShowViewModel<NewsDetailViewModel>(new { titleId = "1", articleId = push.CategoryId });

                }
                else
                {
                    logger.Log("CUSTOM APP START: going to events detail...");

                    //Load the events detail
                    ShowViewModel<EventsDetailViewModel>(new { titleId = "2", articleId = push.CategoryId });
                }
            }
        }
    }
}
