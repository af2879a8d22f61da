/*
 * Wraps a backend REST API and a separate push-registration service behind one lazily created
 * HttpClient. Each public call builds an HttpRequestMessage, sends it and folds the status code
 * and body into a BaseResponse, a ServerResponse or a plain value. A request gets a JSON body from
 * CreateRequest or a form body from CreateFormUrlEncodedRequest, which reflects over properties
 * marked with RequestKeyAttribute. Token state lives in one private OAuthSession:
 * LoginAndRequestToken fills it, and every call that passes enableOAuth to SetupClient first runs
 * RefreshTokenIfNecessary, which may exchange the refresh token. SetupClient applies the base
 * address and timeout only when it is the first member to touch the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using Newtonsoft.Json;
using System.Reflection;
using RaldaNix.MyDealer.Core.Helpers;
using RaldaNix.MyDealer.Core.Models.Events;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Holds no static state apart from the serializer settings getter, so each WebService instance
    /// owns its own session, handler and client.
    /// </summary>
    public class WebService : IWebService
    {
        /// <summary>
        /// Created once in the constructor and never replaced. Only LoginAndRequestToken and
        /// RefreshTokenIfNecessary write it; ExchangeRefreshToken on its own leaves it untouched.
        /// </summary>
        private readonly OAuthSession _oauthSession;
        private HttpClientHandler _messageHandler;
        private HttpClient _client;

        #region ServiceProperties
        /// <summary>
        /// Creates the handler on first read. Only the Client getter reads it, so the handler is
        /// built together with the client and lives as long as the client does.
        /// </summary>
        private HttpClientHandler MessageHandler
        {
            get
            {
                if (_messageHandler == null)
                {
                    _messageHandler = new HttpClientHandler();
                }

                return _messageHandler;
            }
        }

        /// <summary>
        /// A single HttpClient is shared by every call in this class; SetupClient sets it up once,
        /// and each call's Authorization header goes on its own request.
        /// </summary>
        private HttpClient Client
        {
            get
            {
                if (_client == null)
                {
                    _client = new HttpClient(MessageHandler);
                }

                return _client;
            }
        }

        /// <summary>
        /// Builds a new settings object on every read, so no caller can change settings that
        /// another request uses. Dates are written in ISO form and null properties are left out of
        /// the JSON bodies that CreateRequest produces.
        /// </summary>
        private static JsonSerializerSettings _jsonSerializerSettings
        {
            get
            {
                return new JsonSerializerSettings()
                {
                    DateFormatHandling = DateFormatHandling.IsoDateFormat,
                    NullValueHandling = NullValueHandling.Ignore
                };
            }
        }

        /// <summary>
        /// True only while the session has no access token and its expiry value is 0. In that state
        /// RefreshTokenIfNecessary skips the refresh, so authorized calls made before any token is
        /// stored go out with an empty token.
        /// </summary>
        private bool IsInitialSync
        {
            get
            {
                return String.IsNullOrEmpty(_oauthSession.AccessToken) && _oauthSession.ExpireDate == 0;
            }
        }

        /// <summary>
        /// Set by the caller. It is raised only from RefreshTokenIfNecessary when a refresh-token
        /// exchange fails, and when it is null nothing is notified.
        /// </summary>
        public Action RefreshTokenExpired { get; set; }

        #endregion

        public WebService()
        {
            _oauthSession = new OAuthSession();
        }


        /// <summary>
        /// Sends a password-grant form to the token endpoint without an Authorization header. On
        /// success it stores the token type, token, refresh token and expiry (as ticks) in the
        /// session. If the body cannot be read or parsed, it returns failure with an empty message.
        /// For a non-success status it returns the reason phrase.
        /// </summary>
        async public Task<BaseResponse> LoginAndRequestToken(LoginCredentials loginCredentials, CancellationToken cancellationToken = default(CancellationToken))
        {
            await SetupClient();

            string path = string.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.RequestToken);
            // Passing null means no JSON body is attached, because the form content is assigned on
            // the next statement.
            var request = CreateRequest(path, HttpMethod.Post, null);
            request.Content = new FormUrlEncodedContent(new[]
             {
                                new KeyValuePair<string, string>("grant_type", "password"),
                                new KeyValuePair<string, string>("username", loginCredentials.Username),
                                new KeyValuePair<string, string>("password", loginCredentials.Password),
                                new KeyValuePair<string, string>("refresh_token", "1")
             });

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                try
                {
                    // The body is read and parsed inside the try, so a malformed token response
                    // becomes a failed BaseResponse instead of an exception.
                    var resultToken = JsonConvert.DeserializeObject<RequestTokenResponse>(response.Content.ReadAsStringAsync().Result);
                    // The expiry is stored as the Ticks of ExpireDate, a long count of
                    // 100-nanosecond intervals that the session compares later.
                    _oauthSession.UpdateSession(resultToken.TokenType, resultToken.Token, resultToken.RefreshToken, resultToken.ExpireDate.Ticks);

                    return new BaseResponse(true);
                }
                catch (Exception)
                {
                    return new BaseResponse(false, String.Empty);
                }
            }
            else
            {
                return new BaseResponse(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Posts a refresh_token grant to the same endpoint as login and returns the parsed token
        /// to the caller without storing it. Unlike login, parsing is not wrapped in a try, so a
        /// malformed success body throws to the caller.
        /// </summary>
        async public Task<ServerResponse<RequestTokenResponse>> ExchangeRefreshToken(string refreshToken, CancellationToken cancellationToken = default(CancellationToken))
        {
            await SetupClient();

            var path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.RequestToken);
			var request = CreateRequest(path, HttpMethod.Post, null);

            request.Content = new FormUrlEncodedContent(new[]
                         {
                                new KeyValuePair<string, string>("grant_type", "refresh_token"),
                                new KeyValuePair<string, string>("refresh_token", refreshToken),
                         });

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                var resultToken = JsonConvert.DeserializeObject<RequestTokenResponse>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<RequestTokenResponse>(true, resultToken);
            }
            else
            {
                return new ServerResponse<RequestTokenResponse>(false, response.ReasonPhrase);
            }
        }

        #region NotificationAndDevices
        /// <summary>
        /// Goes to an absolute URL outside BaseUrl and does not call SetupClient, so it is sent
        /// without an Authorization header.
        /// </summary>
        async public Task<bool> UpdateDeviceInPushService(string deviceToken, string registrationId)
        {
            // The host comes from the MYDEALER_PUSH_URL environment variable when it is set, and
            // from a built-in host otherwise. registrationId is appended as the last path segment
            // exactly as given.
            var path = (Environment.GetEnvironmentVariable("MYDEALER_PUSH_URL") ?? "https://hub.pushhub.example") + "/api/v3/push/register/update/" + registrationId;
            string appId = "YOUR_APP_ID";
            // "apns" is sent only on iOS, and every other runtime platform reports "gcm".
            string platform = Device.RuntimePlatform == Device.iOS ? "apns" : "gcm";

            var request = new HttpRequestMessage();
            request.RequestUri = new Uri(path);
            request.Method = HttpMethod.Post;

            var content = new List<KeyValuePair<string, string>>();
            content.Add(new KeyValuePair<string, string>("devicetoken", deviceToken));
            content.Add(new KeyValuePair<string, string>("app", appId));
            content.Add(new KeyValuePair<string, string>("platform", platform));

            request.Content = new FormUrlEncodedContent(content);

            // No cancellation token is passed, so only the client's timeout bounds the wait. That
            // is the 90-second value only if SetupClient created the client.
            var response = await Client.SendAsync(request).ConfigureAwait(false);

            // Only the status is reported, and the response body is discarded.
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Sends the same three form fields as UpdateDeviceInPushService to the register path. It
        /// also goes without SetupClient and therefore without an Authorization header.
        /// </summary>
        async public Task<string> RegisterDeviceToPushService(string deviceToken)
        {
            var path = (Environment.GetEnvironmentVariable("MYDEALER_PUSH_URL") ?? "https://hub.pushhub.example") + "/api/v3/push/register";
            string appId = "YOUR_APP_ID";
            string platform = Device.RuntimePlatform == Device.iOS ? "apns" : "gcm";

            var request = new HttpRequestMessage();
            request.RequestUri = new Uri(path);
            request.Method = HttpMethod.Post;

            var content = new List<KeyValuePair<string, string>>();
            content.Add(new KeyValuePair<string, string>("devicetoken", deviceToken));
            content.Add(new KeyValuePair<string, string>("app", appId));
            content.Add(new KeyValuePair<string, string>("platform", platform));

            request.Content = new FormUrlEncodedContent(content);

            var response = await Client.SendAsync(request).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                // The body is returned unparsed, as the raw string the push service sent.
                return await response.Content.ReadAsStringAsync();
            }

            // An empty string is the only failure signal, so callers must test for it instead of
            // catching an exception.
            return String.Empty;
        }

        #endregion

        #region RegistrationAndSecurity
        /// <summary>
        /// Returns one of three outcomes, and each carries the HTTP status in code: success with a
        /// parsed LicenseResponse, 400 with the Message from a parsed ErrorResponse, or any other
        /// status with the reason phrase.
        /// </summary>
        async public Task<ServerResponse<LicenseResponse>> CheckLicensePlate(LicenseCheck license, CancellationToken cancellationToken = default(CancellationToken))
        {
            await SetupClient();
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.RegisterdLicense);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, license);

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<LicenseResponse>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<LicenseResponse>(true, data) { code = response.StatusCode };
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                var data = JsonConvert.DeserializeObject<ErrorResponse>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<LicenseResponse>(false, data.Message) { code = response.StatusCode };
            }
            else
            {
                return new ServerResponse<LicenseResponse>(false, response.ReasonPhrase) { code = response.StatusCode };
            }
        }

        /// <summary>
        /// When the user has no locale, one is taken from the language list before registering. The
        /// user info is then sent as a JSON body, and the outcome is mapped the same way as in
        /// CheckLicensePlate but without the status code.
        /// </summary>
        async public Task<BaseResponse> RegisterNewUser(RegistrationUser regUserInfo, CancellationToken cancellationToken = default(CancellationToken))
        {
            await SetupClient();
            if(string.IsNullOrEmpty(regUserInfo.Locale))
            {
                // Called without the cancellation token, so this lookup cannot be cancelled. If it
                // fails, Response is whatever the failure ServerResponse holds.
                var languages = await FetchLanguages(new BaseRequest("YOUR_APP_ID"));
                // Matches on the first two characters of each language Id and of
                // Settings.Language. For example, Settings.Language "nl-BE" picks an Id such as
                // "nl-NL". Both strings need at least two characters, or Substring throws.
                var lang = languages.Response.FirstOrDefault(l => l.Id.Substring(0,2).Equals(Settings.Language.Substring(0,2)))?.Id;
                // Falls back to the first language in the list. With an empty list, FirstOrDefault
                // returns null and reading Id throws.
                regUserInfo.Locale = lang ?? languages.Response.FirstOrDefault().Id;
            }
            
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.RegisterNewUser);
            var request = CreateRequest(path, HttpMethod.Post, regUserInfo);

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                
                // The body goes through the Remove extension with a double-quote argument before
                // it becomes SuccessMessage.
                var result = response.Content.ReadAsStringAsync().Result.Remove("\"");
                return new BaseResponse(true) { SuccessMessage = result };
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                // A 400 body is parsed as ErrorResponse, and its Message is handed back to the
                // caller.
                var data = JsonConvert.DeserializeObject<ErrorResponse>(response.Content.ReadAsStringAsync().Result);
                return new BaseResponse(false, data.Message);
            }
            else
            {
                return new BaseResponse(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Posts the guest form and parses the returned GuestUser on success.
        /// </summary>
        async public Task<ServerResponse<GuestUser>> RegisterGuestUser(GuestRequest regGuestInfo, CancellationToken cancellationToken = default(CancellationToken))
        {
            await SetupClient();
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.DemoUser);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, regGuestInfo);

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<GuestUser>(response.Content.ReadAsStringAsync().Result);
                // The guest flag is set only on success, and before the response is returned. A
                // failed call leaves Settings.IsGuest as it was.
                Settings.IsGuest = true;
                return new ServerResponse<GuestUser>(true, data);
            }
            else
            {
                return new ServerResponse<GuestUser>(false, response.ReasonPhrase);
            }
        }
        #endregion

        #region Actions and Calls
        /// <summary>
        /// Writes the app id into the caller's object before it is serialized as JSON, so the
        /// caller sees the change afterwards. FetchData reports only the status.
        /// </summary>
        async public Task<BaseResponse> ValidateCode(CodeValidationCheck codeData, CancellationToken cancellationToken = default(CancellationToken))
        {
            await SetupClient();
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.ValidateCode);

            codeData.AppId = "YOUR_APP_ID";
            var request = CreateRequest(path, HttpMethod.Post, codeData);

            return await FetchData(request, cancellationToken);
        }

        /// <summary>
        /// Chooses the payload by whether UserId is empty. The name-based branch returns through
        /// FetchData with no SuccessMessage. The ID-based branch sends the request here and puts
        /// the body into SuccessMessage.
        /// </summary>
        async public Task<BaseResponse> ValidatePasswordReset(PasswordValidationReset passwordData, CancellationToken cancellationToken = default(CancellationToken))
        {
            await SetupClient();
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.ValidatePasswordReset);

            // This assignment changes the caller's object, and both payloads copy AppId from it.
            passwordData.AppId = "YOUR_APP_ID";
            HttpRequestMessage request;

            // Null and empty UserId are treated alike and both select the username-based payload.
            if (String.IsNullOrEmpty(passwordData.UserId))
            {
                var data = new PasswordValidationByName()
                {
                    Username = passwordData.Username,
                    Password = passwordData.Password,
                    Code = passwordData.Code,
                    AppId = passwordData.AppId
                };

                request = CreateRequest(path, HttpMethod.Post, data);

                return await FetchData(request, cancellationToken);
            }
            else
            {
                var data = new PasswordValidationByID()
                {
                    UserId = passwordData.UserId,
                    Password = passwordData.Password,
                    Code = passwordData.Code,
                    AppId = passwordData.AppId
                };

                request = CreateRequest(path, HttpMethod.Post, data);
            }

            // Only the UserId branch reaches this send, because the other branch has already
            // returned.
            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                return new BaseResponse(true) { SuccessMessage = response.Content.ReadAsStringAsync().Result.Remove("\"") };
            }
            else
            {
                return new BaseResponse(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Sends the forgot-password form without authorization. On success it reads the body into
        /// SuccessMessage with the same Remove step as registration.
        /// </summary>
        async public Task<BaseResponse> PasswordReset(ForgotPasswordCredentials passwordResetRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            await SetupClient();

            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.ForgotPassword);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, passwordResetRequest);

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                return new BaseResponse(true) { SuccessMessage = response.Content.ReadAsStringAsync().Result.Remove("\"") };
            }
            else
            {
                return new BaseResponse(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// The first authorized call in this class. SetupClient may refresh the token, and only
        /// after that does it return the header, which is set on this request alone.
        /// </summary>
        async public Task<BaseResponse> ChangePassword(ChangePasswordCredentials passwordChangeRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);

            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.ChangePasswordPath);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, passwordChangeRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            // Only the status matters here, and a success body is not read.
            return response.IsSuccessStatusCode ?
                new BaseResponse(true) : new BaseResponse(false, response.ReasonPhrase);
        }
        #endregion

        #region DataFetch

        /// <summary>
        /// Shows the pattern that the following Fetch methods repeat. It gets the header through
        /// SetupClient, posts a form built from the request's keyed properties, deserializes the
        /// body into the result type on success, and returns the reason phrase otherwise.
        /// </summary>
        async public Task<ServerResponse<List<Dealer>>> FetchDealers(BaseRequest dealersRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.DealersPath);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, dealersRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<List<Dealer>>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<List<Dealer>>(true, data);
            }
            else
            {
                return new ServerResponse<List<Dealer>>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Follows FetchDealers but posts to MenuPathV2 and parses a list of menu items.
        /// </summary>
        async public Task<ServerResponse<List<MenuItem>>> FetchMenuItems(BaseRequest menuRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.MenuPathV2);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, menuRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<List<MenuItem>>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<List<MenuItem>>(true, data);
            }
            else
            {
                return new ServerResponse<List<MenuItem>>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Posts the request form to the vehicle list endpoint and returns the parsed vehicles, or
        /// the reason phrase on failure.
        /// </summary>
        async public Task<ServerResponse<List<Vehicle>>> FetchVehicles(BaseRequest vehiclesRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.VehicleList);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, vehiclesRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<List<Vehicle>>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<List<Vehicle>>(true, data);
            }
            else
            {
                return new ServerResponse<List<Vehicle>>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Posts the request form to the vehicle detail endpoint, then builds the returned Vehicle
        /// from the parsed fields.
        /// </summary>
        async public Task<ServerResponse<Vehicle>> FetchVehicleDetail(VehicleHistoryItemRequest vehicleRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.VehicleDetail);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, vehicleRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var fetchedVehicle = JsonConvert.DeserializeObject<Vehicle>(response.Content.ReadAsStringAsync().Result);
                // The Vin comes from the request, not from the server body. All other constructor
                // arguments are copied from the parsed vehicle.
                var data = new Vehicle(vehicleRequest.Vin, fetchedVehicle.Title, fetchedVehicle.Make, fetchedVehicle.Image, fetchedVehicle.Selected, fetchedVehicle.Pk);
                return new ServerResponse<Vehicle>(true, data);
            }
            else
            {
                return new ServerResponse<Vehicle>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Uses the same request type as FetchVehicleDetail but posts to the history list endpoint,
        /// and returns the parsed items.
        /// </summary>
        async public Task<ServerResponse<List<VehicleHistoryItem>>> FetchVehicleHistory(VehicleHistoryItemRequest vehicleHistoryItemRequest,
                                                                                        CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.VehicleHistoryList);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, vehicleHistoryItemRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<List<VehicleHistoryItem>>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<List<VehicleHistoryItem>>(true, data);
            }
            else
            {
                return new ServerResponse<List<VehicleHistoryItem>>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Posts the request form to the dashboard endpoint and returns the parsed dashboard items.
        /// </summary>
        async public Task<ServerResponse<List<DashboardItem>>> FetchDashboardData(BaseRequest dashboardRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.DashboardPath);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, dashboardRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<List<DashboardItem>>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<List<DashboardItem>>(true, data);
            }
            else
            {
                return new ServerResponse<List<DashboardItem>>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Posts a NewsItemsRequest form to the events endpoint, so events and news share one
        /// request shape.
        /// </summary>
        async public Task<ServerResponse<List<EventItem>>> FetchEventItems(NewsItemsRequest eventsItemRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.EventsItemsPath);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, eventsItemRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<List<EventItem>>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<List<EventItem>>(true, data);
            }
            else
            {
                return new ServerResponse<List<EventItem>>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Follows FetchEventItems but posts to the news endpoint and parses NewsItem entries.
        /// </summary>
        async public Task<ServerResponse<List<NewsItem>>> FetchNewsItems(NewsItemsRequest newsItemRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.NewsItemsPath);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, newsItemRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<List<NewsItem>>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<List<NewsItem>>(true, data);
            }
            else
            {
                return new ServerResponse<List<NewsItem>>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Sends a GET with no body, with DetailId formatted into the final path segment. For
        /// example, DetailId 42 gives BaseUrl/EventsItemDetailPath/42.
        /// </summary>
        async public Task<ServerResponse<EventDetailItem>> FetchEventsDetail(NewsDetailRequest newsDetailRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}/{2}", UrlEndPoints.BaseUrl, UrlEndPoints.EventsItemDetailPath, 
                                        newsDetailRequest.DetailId);

            var request = CreateRequest(path, HttpMethod.Get);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<EventDetailItem>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<EventDetailItem>(true, data);
            }
            else
            {
                return new ServerResponse<EventDetailItem>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Follows FetchEventsDetail, building a GET URL from DetailId, but uses the news detail
        /// path and parses a NewsDetailItem.
        /// </summary>
        async public Task<ServerResponse<NewsDetailItem>> FetchNewsDetail(NewsDetailRequest newsDetailRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}/{2}", UrlEndPoints.BaseUrl, UrlEndPoints.NewsItemDetailPath,
                                        newsDetailRequest.DetailId);

            var request = CreateRequest(path, HttpMethod.Get);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<NewsDetailItem>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<NewsDetailItem>(true, data);
            }
            else
            {
                return new ServerResponse<NewsDetailItem>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Posts to the user detail endpoint with no request body, so the only input the server
        /// gets is the Authorization header.
        /// </summary>
        async public Task<ServerResponse<UserDetail>> FetchUserDetails(BaseRequest userDetailRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.UserDetailPath);

            var request = CreateRequest(path, HttpMethod.Post);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<UserDetail>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<UserDetail>(true, data);
            }
            else
            {
                return new ServerResponse<UserDetail>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Posts the update form and reports only the status. Any body the server returns is not
        /// read.
        /// </summary>
        async public Task<BaseResponse> PostUserData(UserUpdateRequest userUpdateRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.SaveUserDetailPath);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, userUpdateRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                return new BaseResponse(true);
            }
            else
            {
                return new BaseResponse(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Posts the request form to the filter endpoint and returns the parsed filters.
        /// </summary>
        async public Task<ServerResponse<List<Filter>>> FetchFilters(BaseRequest filterRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.FilterPath);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, filterRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<List<Filter>>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<List<Filter>>(true, data);
            }
            else
            {
                return new ServerResponse<List<Filter>>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Returns one VehiclePage object parsed from the body, not a bare list like the other list
        /// fetches.
        /// </summary>
        async public Task<ServerResponse<VehiclePage>> FetchSecondHandStockCars(SecondHandStockRequest secondHandOrStockRequest,
                                                                                CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.SecondHandOrStockPath);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, secondHandOrStockRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<VehiclePage>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<VehiclePage>(true, data);
            }
            else
            {
                return new ServerResponse<VehiclePage>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Posts the detail request form and parses a single CarDetail from the body.
        /// </summary>
        async public Task<ServerResponse<CarDetail>> FetchDetailSecondHandStockCar(SecondHandStockDetailRequest detailRequest,
                                                                                    CancellationToken cancellationToken = default(CancellationToken))
        {
            var authorization = await SetupClient(enableOAuth: true);
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.SecondHandOrStockDetailPath);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, detailRequest);
            request.Headers.Authorization = authorization;

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<CarDetail>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<CarDetail>(true, data);
            }
            else
            {
                return new ServerResponse<CarDetail>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Runs without OAuth, so it works before login. That is why RegisterNewUser can call it
        /// while choosing a locale.
        /// </summary>
        async public Task<ServerResponse<List<Language>>> FetchLanguages(BaseRequest languageRequest, CancellationToken cancellationToken = default(CancellationToken))
        {
            await SetupClient();
            string path = String.Format("{0}/{1}", UrlEndPoints.BaseUrl, UrlEndPoints.LanguagesPath);
            var request = CreateFormUrlEncodedRequest(path, HttpMethod.Post, languageRequest);

            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<List<Language>>(response.Content.ReadAsStringAsync().Result);
                return new ServerResponse<List<Language>>(true, data);
            }
            else
            {
                return new ServerResponse<List<Language>>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Sends an authorized GET to any absolute URL with no cancellation token. It returns the
        /// raw body on success and an empty string on any non-success status.
        /// </summary>
        async public Task<String> FetchExternalUrlWithAuthHeader(String externalUrl)
        {
            // Passing true refreshes the token if needed and returns the header to attach.
            var authorization = await SetupClient(true);

            var request = CreateRequest(externalUrl, HttpMethod.Get);
            request.Headers.Authorization = authorization;
            // ResponseContentRead makes SendAsync finish only after the whole body is buffered, so
            // the Result read below does not wait on the network.
            var response = await Client.SendAsync(request, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
                return response.Content.ReadAsStringAsync().Result;
            else
                return "";
        }

        #endregion

        #region Helpers and Setup

        /// <summary>
        /// Returns the Authorization header for the caller's own request (null without OAuth); the
        /// shared client carries no default headers, so concurrent calls and the push host never
        /// see another call's token.
        /// </summary>
        async Task<AuthenticationHeaderValue> SetupClient(bool enableOAuth = false)
        {
            // The address and timeout can only be set before the client's first request.
            if (_client == null)
            {
                // Every request in this class uses an absolute URI, so this address only matters
                // for relative ones.
                Client.BaseAddress = new Uri(UrlEndPoints.BaseUrl);
                // 0 hours, 1 minute and 30 seconds give 90 seconds per request.
                Client.Timeout = new TimeSpan(0, 1, 30);
            }
            

            if (enableOAuth)
            {
                // The refresh must run before the header is made, so it carries the new token.
                await RefreshTokenIfNecessary();
                return new AuthenticationHeaderValue(_oauthSession.TokenType, _oauthSession.AccessToken);
            }
            return null;
        }

        /// <summary>
        /// Sends an already built request and maps only the status. A success body is never read,
        /// and a failure carries the reason phrase.
        /// </summary>
        async Task<BaseResponse> FetchData(HttpRequestMessage request, CancellationToken cancellationToken = default(CancellationToken))
        {
            var response = await Client.SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                return new BaseResponse(true);
            }
            else
            {
                return new BaseResponse(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// The url must be absolute, since new Uri(string) throws on a relative path. With null
        /// content the request has no body, which the GET callers and the form-posting token calls
        /// rely on.
        /// </summary>
        private HttpRequestMessage CreateRequest(string url, HttpMethod httpMethod, object content = null)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri(url);
            request.Method = httpMethod;

            if (content != null)
            {
                // The body is serialized with the shared settings, so nulls are omitted and dates
                // are ISO. It is labelled as UTF-8 application/json.
                var jsonContent = new StringContent(JsonConvert.SerializeObject(content, _jsonSerializerSettings), Encoding.UTF8, "application/json");
                request.Content = jsonContent;
            }

            return request;
        }

        /// <summary>
        /// Always attaches a form body. When the object has no keyed non-null properties, the form
        /// is empty instead of missing.
        /// </summary>
        HttpRequestMessage CreateFormUrlEncodedRequest(string url, HttpMethod httpMethod, object content)
        {
            var message = new HttpRequestMessage() { RequestUri = new Uri(url), Method = httpMethod };
            var contentCollection = CreateFormUrlEncodedContent(content);
            message.Content = new FormUrlEncodedContent(contentCollection ?? new List<KeyValuePair<string, string>>());
            return message;
        }

        /// <summary>
        /// Collects form pairs by reflection over the properties declared on the runtime type and
        /// on its immediate base type only, with base properties first. Properties declared further
        /// up the hierarchy are not seen. A null content throws at GetType.
        /// </summary>
        List<KeyValuePair<string, string>> CreateFormUrlEncodedContent(object content)
        {
            // For a type with no explicit base, BaseType is object, which declares no properties,
            // so nothing is added.
            var baseTypeProps = content.GetType().GetTypeInfo().BaseType.GetTypeInfo().DeclaredProperties;
            var properties = content.GetType().GetTypeInfo().DeclaredProperties;

            if (baseTypeProps.Any())
            {
                properties = baseTypeProps.Concat(properties);
            }

            var contentList = new List<KeyValuePair<string, string>>();

            foreach (var propertyInfo in properties)
            {
                // Only properties carrying a RequestKeyAttribute become form fields, and the
                // attribute's RequestKey is used as the field name.
                RequestKeyAttribute requestKeyAttr =
                                    propertyInfo.GetCustomAttributes(true)?.FirstOrDefault(a => a is RequestKeyAttribute) as RequestKeyAttribute;

                if (requestKeyAttr != null)
                {
                    var propertyValue = propertyInfo.GetValue(content);
                    string propertyValueString = propertyValue as string;
                    // Null values are skipped entirely, so the field is absent from the form
                    // rather than sent empty.
                    if (propertyValue != null)
                    {
                        if (propertyValueString == null)
                        {
                            // Values that are not strings are JSON-serialized with default
                            // settings. For example, 5 becomes "5", true becomes "true", and a
                            // DateTime becomes an ISO string that keeps its surrounding quote
                            // characters.
                            propertyValueString = JsonConvert.SerializeObject(propertyValue);
                        }

                        contentList.Add(new KeyValuePair<string, string>(requestKeyAttr.RequestKey, propertyValueString));
                    }
                }

            }

            if (contentList.Count > 0)
                return contentList;

            // Returns null when no pair was collected, not an empty list.
            // CreateFormUrlEncodedRequest replaces that null with an empty list.
            return default(List<KeyValuePair<string, string>>);
        }

        /// <summary>
        /// Returns at once when the session holds no token yet or the stored token has not expired.
        /// Otherwise it exchanges the refresh token kept in Settings, not the one held in the
        /// session.
        /// </summary>
        async Task RefreshTokenIfNecessary()
        {
            if (IsInitialSync || !_oauthSession.IsTokenExpired)
            {
                return;
            }


            // ConfigureAwait(false) lets the rest of the method continue on any thread, and this
            // class does no UI work after the await.
            var tokenResult = await ExchangeRefreshToken(Settings.RefreshToken).ConfigureAwait(false);

            if (tokenResult.Success)
            {

                var oauthData = tokenResult.Response;
                // Stores the new values the same way as login, so later IsTokenExpired checks use
                // the new expiry ticks.
                _oauthSession.UpdateSession(oauthData.TokenType, oauthData.Token, oauthData.RefreshToken, oauthData.ExpireDate.Ticks);
            }
            else
            {
                // When the exchange fails the session is left unchanged and the caller-supplied
                // callback is raised. SetupClient still goes on to make the header from that
                // unchanged session.
                RefreshTokenExpired?.Invoke();
            }
        }

        #endregion
    }
}
