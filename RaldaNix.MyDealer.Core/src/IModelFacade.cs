/*
 * Declares the app data contract that callers such as the push listener resolve through Mvx. It
 * covers login and sync, push device registration, paged news and events, vehicle listings with
 * filters, user dealers, and password and language changes. Paged fetches take an offset plus a
 * count or a filter list.
 */
using RaldaNix.MyDealer.Core.Models.Events;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaldaNix.MyDealer.Core
{
    public interface IModelFacade
    {
        List<Dealer> SelectedUserDealers { get; }
        Vehicle SelectedVehicle { get; set; }

        /// <summary>
        /// A settable callback slot for the refresh-token-expired case, so the implementation can
        /// notify whoever assigned it.
        /// </summary>
        Action RefreshTokenExpired { get; set; }

        Task<bool> RegisterDeviceToPushService(string deviceToken);
        Task<bool> UpdateDeviceInPushService(string deviceToken);

        Task<bool> LoginAndFetchData(string username, string password);

        Task<bool> Sync();

        Task<bool> FetchLanguages();

        Task<List<EventItem>> FetchEventsItems(int offset, int numberOfResults, string filter = null, bool forced = false);

        Task<List<NewsItem>> FetchNewsItems(int offset, int numberOfResults, string filter = null, bool forced = false);

        Task<EventDetailItem> FetchEventsDetail(int id);

        Task<NewsDetailItem> FetchNewsDetail(int id);

        Task<VehiclePage> FetchAllSecondHandCars(int offset, List<FilterParam> filters = null);

        Task<VehiclePage> FetchAllStockCars(int offset, List<FilterParam> filters = null);

        Task<CarDetail> FetchSecondHandStockDetail(int Id);

        Task<bool> SubmitDealers(List<Dealer> selectedDealers);

        Task<IEnumerable<MenuItem>> GetMenuItems();

        Task<IEnumerable<Vehicle>> GetVehicles();

        Task<Vehicle> GetVehicleDetail(string vin);

        Task<IEnumerable<VehicleHistoryItem>> GetVehicleHistory(string vin);

        Task<IEnumerable<DashboardItem>> GetDashboardItems();

        Task<IEnumerable<Dealer>> GetDealers();

        Task<IEnumerable<Filter>> GetFilters();

        Task<bool> ChangePassword(string oldPassword, string newPassword);

        Task<bool> ChangeLanguage(string language);

        Task<IEnumerable<Language>> GetLanguages();
    }
}
