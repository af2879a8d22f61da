/*
 * Declares the asynchronous calls the app makes to its server: push device registration, sign-up
 * and login, password flows, and fetches for dealers, menus, vehicles, news, events, user data,
 * filters, stock cars and languages. Most calls take a request object plus an optional
 * CancellationToken that defaults to none, and return either a bare BaseResponse or a
 * ServerResponse<T> carrying a payload. RefreshTokenExpired is a callback slot that consumers
 * assign; the interface leaves to implementations when it is invoked.
 */
namespace RaldaNix.MyDealer.Core
{
    using RaldaNix.MyDealer.Core.Models.Events;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
using System.Collections.Generic;
    public interface IWebService
    {
        /// <summary>
        /// Settable parameterless callback; nothing here sets a default, so it stays unset until a
        /// consumer assigns it.
        /// </summary>
        Action RefreshTokenExpired { get; set; }

        /// <summary>
        /// Returns a string result rather than a response wrapper; unlike most members, these two
        /// push calls take no CancellationToken.
        /// </summary>
        Task<string> RegisterDeviceToPushService(string deviceToken);

        /// <summary>
        /// Takes a registrationId next to the device token, which fits the string returned by
        /// RegisterDeviceToPushService, and reports only a bool.
        /// </summary>
        Task<bool> UpdateDeviceInPushService(string deviceToken, string registrationId);

		Task<ServerResponse<LicenseResponse>> CheckLicensePlate(LicenseCheck license, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Like the validation, reset, login and password calls below, this returns a bare
		/// BaseResponse with no payload type, so callers read the outcome from that object alone.
		/// </summary>
		Task<BaseResponse> RegisterNewUser(RegistrationUser regUserInfo, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Guest sign-up differs from full registration in that it returns a GuestUser payload
		/// inside a ServerResponse.
		/// </summary>
		Task<ServerResponse<GuestUser>> RegisterGuestUser (GuestRequest regGuestInfo, CancellationToken cancellationToken = default(CancellationToken));

		Task<BaseResponse> ValidateCode(CodeValidationCheck codeData, CancellationToken cancellationToken = default(CancellationToken));

		Task<BaseResponse> ValidatePasswordReset(PasswordValidationReset passwordData, CancellationToken cancellationToken = default(CancellationToken));

		Task<BaseResponse> PasswordReset(ForgotPasswordCredentials passwordResetRequest, CancellationToken cancellationToken = default(CancellationToken));

		Task<BaseResponse> LoginAndRequestToken(LoginCredentials loginCredentials, CancellationToken cancellationToken = default(CancellationToken));

		Task<BaseResponse> ChangePassword(ChangePasswordCredentials passwordChangeRequest, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Dealers, menus, vehicles, dashboard items, user details, filters and languages all go
		/// through a plain BaseRequest and differ only in the payload type.
		/// </summary>
		Task<ServerResponse<List<Dealer>>> FetchDealers(BaseRequest dealersRequest, CancellationToken cancellationToken = default(CancellationToken));

        Task<ServerResponse<List<MenuItem>>> FetchMenuItems(BaseRequest menuRequest, CancellationToken cancellationToken = default(CancellationToken));

		Task<ServerResponse<List<Vehicle>>> FetchVehicles(BaseRequest vehiclesRequest, CancellationToken cancellationToken = default(CancellationToken));

		Task<ServerResponse<List<DashboardItem>>> FetchDashboardData(BaseRequest dashboardRequest, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Vehicle detail and vehicle history share the VehicleHistoryItemRequest type: detail
		/// yields one Vehicle, history yields a list.
		/// </summary>
		Task<ServerResponse<Vehicle>> FetchVehicleDetail(VehicleHistoryItemRequest vehicleRequest, CancellationToken cancellationToken = default(CancellationToken));

		Task<ServerResponse<List<VehicleHistoryItem>>> FetchVehicleHistory(VehicleHistoryItemRequest vehicleHistoryItemRequest, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Events are listed with NewsItemsRequest, the same request type used for news.
		/// </summary>
		Task<ServerResponse<List<EventItem>>> FetchEventItems(NewsItemsRequest eventsItemRequest, CancellationToken cancellationToken = default(CancellationToken));

		Task<ServerResponse<List<NewsItem>>> FetchNewsItems(NewsItemsRequest newsItemRequest, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Event detail likewise reuses NewsDetailRequest, but returns EventDetailItem instead of
		/// NewsDetailItem.
		/// </summary>
		Task<ServerResponse<EventDetailItem>> FetchEventsDetail(NewsDetailRequest newsDetailRequest, CancellationToken cancellationToken = default(CancellationToken));

		Task<ServerResponse<NewsDetailItem>> FetchNewsDetail(NewsDetailRequest newsDetailRequest, CancellationToken cancellationToken = default(CancellationToken));

        Task<ServerResponse<UserDetail>> FetchUserDetails(BaseRequest userDetailRequest, CancellationToken cancellationToken = default(CancellationToken));

        Task<BaseResponse> PostUserData(UserUpdateRequest userUpdateRequest, CancellationToken cancellationToken = default(CancellationToken));

        Task<ServerResponse<List<Filter>>> FetchFilters(BaseRequest filterRequest, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Returns a single VehiclePage rather than a list, unlike the other collection fetches.
        /// </summary>
        Task<ServerResponse<VehiclePage>> FetchSecondHandStockCars(SecondHandStockRequest secondHandOrStockRequest, CancellationToken cancellationToken = default(CancellationToken));

        Task<ServerResponse<CarDetail>> FetchDetailSecondHandStockCar(SecondHandStockDetailRequest detailRequest, CancellationToken cancellationToken = default(CancellationToken));

		Task<ServerResponse<List<Language>>> FetchLanguages(BaseRequest languageRequest, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Takes a bare URL and returns a string, with no CancellationToken and no response
        /// wrapper.
        /// </summary>
        Task<string> FetchExternalUrlWithAuthHeader(string externalUrl);
    }
}
