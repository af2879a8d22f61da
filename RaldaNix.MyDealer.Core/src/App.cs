/*
 * Prepares the MvvmCross app before any screen shows. It names the Akavache cache after the
 * device's app bundle and registers the cache, data, web, facade and dialog singletons. It then
 * lazily registers every creatable type whose name ends in "Service" under its interfaces, applies
 * a saved language and hands startup to CustomAppStart.
 */
using System.Globalization;
using Akavache;
using RaldaNix.MyDealer.Core.Helpers;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using Quavirel.Plugin.Device;
using Acr.UserDialogs;

namespace RaldaNix.MyDealer.Core
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            // initialize values
            BlobCache.ApplicationName = CrossDevice.Current.AppBundle;

            // register variables
            RegisterTypes();
            base.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();

            // set culture
            if (!string.IsNullOrEmpty(Settings.Language))
            {
                // Only the first two characters of the saved setting name the culture, so "de-CH"
                // becomes the neutral culture "de".
                Translations.Culture = new CultureInfo(Settings.Language.Substring(0, 2));
            }

            // start app
            RegisterAppStart(new CustomAppStart());
        }

        private void RegisterTypes()
        {
            Mvx.RegisterSingleton<IBlobCache>(BlobCache.UserAccount);
            Mvx.ConstructAndRegisterSingleton<IDataService, DataService>();
            Mvx.ConstructAndRegisterSingleton<IWebService, WebService>();
            Mvx.ConstructAndRegisterSingleton<IModelFacade, ModelFacade>();
            Mvx.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);
        }
    }
}
