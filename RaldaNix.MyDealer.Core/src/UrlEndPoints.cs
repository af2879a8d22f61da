/*
 * Holds the API base address and the relative endpoint paths as static read-only strings, so
 * callers share one set of addresses. Paths carry no leading slash, and all but the token path
 * begin with api/v3. Disabling warning 1591 silences compiler warnings about public members
 * without XML documentation comments.
 */
#pragma warning disable 1591

namespace RaldaNix.MyDealer.Core
{
    public static class UrlEndPoints
    {
        /// <summary>
        /// Read once, when the class is first initialized, so changing the variable later in the
        /// process has no effect. The fallback applies only when the variable is unset, because ??
        /// replaces null alone.
        /// </summary>
        public static readonly string BaseUrl = System.Environment.GetEnvironmentVariable("MYDEALER_API_URL") ?? "https://api.example";

        /// <summary>
        /// The only path outside the api/v3 prefix.
        /// </summary>
        public static readonly string RequestToken = "oauth2/token";
        /// <summary>
        /// Sign-in, registration, license and password-reset paths all sit under api/v3/login.
        /// </summary>
        public static readonly string RegisterdLicense = "api/v3/login/licensecheck";
        public static readonly string RegisterNewUser = "api/v3/login/register";
        public static readonly string ForgotPassword = "api/v3/login/forgotpwd";
        public static readonly string ValidatePasswordReset = "api/v3/login/validateresetcode";
        public static readonly string ValidateCode = "api/v3/login/checkvalidationcode";
        public static readonly string DealersPath = "api/v3/mobileapp/dealer/list";
		/// <summary>
		/// Guest sign-up sits one level below RegisterNewUser's path.
		/// </summary>
		public static readonly string DemoUser = "api/v3/login/register/guest";
        /// <summary>
        /// This path shares the api/v3/mobileapp segment with the dealer list and menu paths.
        /// </summary>
        public static readonly string DashboardPath = "api/v3/mobileapp/home";
        public static readonly string NewsItemsPath = "api/v3/news/list";
        public static readonly string NewsItemDetailPath = "api/v3/news/detail";
        public static readonly string EventsItemsPath = "api/v3/event/list";
        public static readonly string EventsItemDetailPath = "api/v3/event/detail";
        public static readonly string MenuPathV2 = "api/v3/mobileapp/menu";
        public static readonly string UserDetailPath = "api/v3/mobileuser/detail";
        public static readonly string SaveUserDetailPath = "api/v3/mobileuser/save";
        public static readonly string ChangePasswordPath = "api/v3/login/password/change";
        public static readonly string LanguagesPath = "api/v3/locale/mobileapp";
        /// <summary>
        /// The three garage paths share the api/v3/mygarage prefix.
        /// </summary>
        public static readonly string VehicleList = "api/v3/mygarage/list";
		public static readonly string VehicleDetail = "api/v3/mygarage/detail";
        public static readonly string VehicleHistoryList = "api/v3/mygarage/history";
        /// <summary>
        /// Filters share the article prefix with the stock list and detail paths.
        /// </summary>
        public static readonly string FilterPath = "api/v3/article/filters";
		public static readonly string SecondHandOrStockPath = "api/v3/article/list";
        public static readonly string SecondHandOrStockDetailPath = "api/v3/article/detail";
    }
}
