using System;
using System.Globalization;
using Android.Content;
using Android.Content.PM;
using Java.Util;
using MvvmCross.Platform;
using PushNotification.Plugin.Abstractions;
using Quavirel.Plugin.Device;
using RaldaNix.MyDealer.Core;
using RaldaNix.MyDealer.Core.Helpers;
using RaldaNix.MyDealer.Core.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;

namespace RaldaNix.MyDealer.Host
{
    /// <summary>
    /// What the Android head does when the app is launched.
    /// </summary>
    public static class Boot
    {
        /// <summary>
        /// The platform part: Forms, the device's context and language, and what the core resolves
        /// from the platform.
        /// </summary>
        public static void InitPlatform()
        {
            HeadlessForms.Init();

            var language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var context = new Context { PackageName = Constants.AppId };
            context.Resources.Configuration.Locale = new Locale(language == "iv" ? Constants.BaseLanguage : language);
            context.PackageManager.Installed[Constants.AppId] = new PackageInfo { VersionName = "1.0", VersionCode = 1 };
            ((DroidDevice)CrossDevice.Current).Context = context;

            if (string.IsNullOrEmpty(Settings.Language))
                Settings.Language = CrossDevice.Current.Language;

            Mvx.RegisterSingleton<IPlatformService>(new ConsolePlatformService());
            DependencyService.Register<ISQLite, SQLitePlatform>();
        }

        /// <summary>
        /// Starts the app: a non-null push is a launch from a notification.
        /// </summary>
        public static Application Start(Core.Helpers.PushNotification push = null)
        {
            InitPlatform();
            var formsApp = new MvxFormsApp();
            formsApp.SendStart();
            MvvmCross.Forms.Presenter.Core.MvxFormsPagePresenter.Register(formsApp);

            new App().Initialize();
            Mvx.Resolve<MvvmCross.Core.ViewModels.IMvxAppStart>().Start(push);

            new CrossPushNotificationListener().OnRegistered(Guid.NewGuid().ToString("N"), DeviceType.Android);
            return formsApp;
        }
    }
}
