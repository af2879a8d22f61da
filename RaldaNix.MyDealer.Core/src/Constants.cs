/*
 * Shared constant values for the app: navigation page names, navigation parameter keys, message
 * names, platform identifiers, the database file name, and date-format and branding values. Being
 * const, each value is compiled into every place that uses it, so changing one needs the callers
 * rebuilt.
 */
namespace RaldaNix.MyDealer.Core
{
    public static class Constants
    {
        /// <summary>
        /// Pages are looked up by these exact strings, so renaming a value changes the key that
        /// every navigation call uses.
        /// </summary>
        public const string NavCredentialsPage = "CredentialsPage";
        public const string NavCustomerValidationPage = "CustomerValidationPage";
        public const string NavLoginPage = "LoginPage";
        public const string NavRegisterPage = "RegisterPage";
        public const string NavMenuPage = "MenuPage";
        public const string NavDetailHomePage = "DetailHomePage";
        public const string NavDashboardPage = "DashboardPage";

        //Parameter names
        public const string ParamUser = "user";
        public const string ParamCheck = "checkValidation";
        public const string ParamUserForgotPassword = "UserForgotPassword";

        /// <summary>
        /// Message names: a sender and a subscriber pair up only when both pass the same string.
        /// </summary>
        public const string MessageCenterOpenMasterMenu = "OpenMasterMenu";
        public const string MessageCenterCloseMasterMenu = "CloseMasterMenu";
        public const string MessageCenterLoadVehicleHistory = "LoadVehicleHistory";
        public const string MessageCenterMainMenuItemSelected = "MainMenuItemSelected";
        public const string MessageCenterUpdateMenu = "updateMenu";
        public const string MessageCenterSecondHandFiltered = "SecondHandFiltered";
        public const string MessageCenterStockFiltered = "StockFiltered";
        public const string OpenedFromPushMessage = "OpenedFromPush";

        public const string HockeyAppAppId = "YOUR_HOCKEYAPP_APP_ID";

        public const string AndroidSenderId = "YOUR_ANDROID_SENDER_ID";

        public const string DatabaseName = "MyDealerDB.db3";

        public const string SizeChangedEvent = "SizeChanged";

        /// <summary>
        /// Format pattern giving a two-digit day and month and a four-digit year, separated by
        /// dots.
        /// </summary>
        public const string DayMonthYearFormat = "dd.MM.yyyy";

        public const string BaseLanguage = "nl";

        public const string AppId = "me.velviza.mydealer.raltatia";

        public const int NumberOfSecondHandOrStockCars = 18;

        public const string FontFamily = "ProximaNova-Light";

        public const string AppName = "Me@Raltatia";

        /// <summary>
        /// Defined from AppName, so changing AppName changes the title too.
        /// </summary>
        public const string AppTitle = AppName;

        /// <summary>
        /// As a const bool, any check against it is decided when the code is compiled.
        /// </summary>
        public const bool IsGlobalApp = false;
    }
}
