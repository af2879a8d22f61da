/*
 * Sits between the app's screens and three back ends: a remote web service, a local data service
 * for synced lists, and an Akavache blob cache for paged or per-item responses. Calls that touch
 * the network raise the device network indicator and release it in a finally block, and most turn
 * exceptions into false, null or an empty result. LoginAndFetchData, Sync and ChangeLanguage all
 * lead into GetOrUpdateAppContent, which wipes the blob cache and refreshes every stored list, so
 * the later Get methods read local data with no request. Cached reads go through the private
 * GetAndFetchLatest, which returns a cached response when one exists and refetches once it ages
 * past its limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Akavache;
using RaldaNix.MyDealer.Core.Helpers;
using RaldaNix.MyDealer.Core.Models.Events;
using Quavirel.Plugin.Device;

namespace RaldaNix.MyDealer.Core
{
    public class ModelFacade : IModelFacade
    {
        /// <summary>
        /// These are prefixes only; each method appends the request's parameters, so every page,
        /// filter, VIN or car id gets its own blob cache entry.
        /// </summary>
        private const string CacheKeyMagazine = "magazine_cache_Key";
        private const string CacheKeyEvents = "events_cache_Key";
        private const string CacheKeyHistory = "history_cache_key";
        private const string CacheKeyVehicle = "vehicle_cache_key";
        private const string CacheKeySecondHandOrStockCarDetail = "second_hand_car_or_stock_detail_cache_key";
        /// <summary>
        /// Default age limit of ten minutes; a cached entry older than this triggers a refetch
        /// unless the caller passes its own limit.
        /// </summary>
        private readonly TimeSpan _maxCacheTime = new TimeSpan(0, 10, 0);

        private readonly IBlobCache _blobCache;
        private readonly IDataService _dataService;
        private readonly IWebService _webService;

        public ModelFacade(IWebService webService, IDataService dataService, IBlobCache blobCache)
        {
            _webService = webService;
            _dataService = dataService;
            _blobCache = blobCache;
        }

        /// <summary>
        /// Read from Settings on every access, not held in a field of this class.
        /// </summary>
        public List<Dealer> SelectedUserDealers => Settings.GetUserDealers();
        public Vehicle SelectedVehicle { get; set; }
        
        /// <summary>
        /// Passes straight through to the web service, so the handler set here is the one the web
        /// service holds.
        /// </summary>
        public Action RefreshTokenExpired
        {
            get => _webService.RefreshTokenExpired;
            set => _webService.RefreshTokenExpired = value;
        }

        /// <summary>
        /// Sends the token together with the registration id that RegisterDeviceToPushService
        /// stored in Settings; any exception yields false.
        /// </summary>
        public async Task<bool> UpdateDeviceInPushService(string deviceToken)
        {
            // Each network call pairs this request with the release in finally, keeping the
            // indicator balanced even when the call throws.
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                return await _webService.UpdateDeviceInPushService(deviceToken, Settings.DeviceRegistrationId);
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        public async Task<bool> RegisterDeviceToPushService(string deviceToken)
        {
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                string registrationId = await _webService.RegisterDeviceToPushService(deviceToken);
                // Quote characters are stripped from the returned id before it is stored for later
                // UpdateDeviceInPushService calls; a null id throws here and ends in the catch
                // with false.
                Settings.DeviceRegistrationId = registrationId.Replace("\"","");
                return !string.IsNullOrEmpty(registrationId);
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Logs in, then on success runs the full content sync and returns its result. A rejected
        /// login skips the if, passes through finally and reaches the final return false.
        /// </summary>
        public async Task<bool> LoginAndFetchData(string username, string password)
        {
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                var loginResponse =
                    await _webService.LoginAndRequestToken(new LoginCredentials(username, password));
                if (loginResponse.Success)
                {
                    // The setting holds true only if all seven content requests in
                    // GetOrUpdateAppContent succeeded.
                    Settings.InitialSyncDone = await GetOrUpdateAppContent();
                    return Settings.InitialSyncDone;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }

            return false;
        }

        /// <summary>
        /// Refreshes all content without logging in again, then makes sure a supported language is
        /// selected.
        /// </summary>
        public async Task<bool> Sync()
        {
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                var success = await GetOrUpdateAppContent();

                //First time the app starts, if the phone language isn't available. We will use nl
                if (!Translations.IsLanguageAvailable(Settings.Language.Substring(0, 2)))
                {
                    // Only the first two letters are compared, so "fr-BE" checks "fr". If no
                    // stored language id starts with "nl", First throws and the catch returns
                    // false; otherwise ChangeLanguage runs a second full sync.
                    var nl = (await GetLanguages()).First(l => l.Id.Substring(0, 2) == "nl");
                    await ChangeLanguage(nl.Id);
                }

                // The result of ChangeLanguage is not folded in; only the first sync decides the
                // return value.
                return success;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Fetches the language list on its own and replaces the stored list only when the request
        /// succeeds; ConfigureAwait(false) lets the continuations run off the calling context.
        /// </summary>
        public async Task<bool> FetchLanguages()
        {
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                var languageResponse = await _webService.FetchLanguages(new BaseRequest(Constants.AppName))
                    .ConfigureAwait(false);
                if (languageResponse.Success)
                {
                    await SaveList(languageResponse.Response).ConfigureAwait(false);
                }

                return languageResponse.Success;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        public async Task<List<EventItem>> FetchEventsItems(int offset, int numberOfResults, string filter = null , bool forced = false)
        {
            var request = new NewsItemsRequest(offset, numberOfResults, filter);
            request.AppId = Constants.AppName;
            // Each page and filter is cached under its own key.
            var eventsCacheKey = $"{CacheKeyEvents}_{offset}_{numberOfResults}_{filter}";
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                // With offset 0, 10 results and no filter the key is events_cache_Key_0_10_, since
                // a null filter interpolates as empty text. A forced call skips the cache read and
                // overwrites the entry.
                var eventsResponse = await GetAndFetchLatest(eventsCacheKey,
                    () =>
                    {
                        return _webService.FetchEventItems(request, CancellationToken.None);
                    }, forceFetch: forced);
                // A null or unsuccessful response becomes an empty list, while an exception
                // returns null, so an empty list means the call ran and null means it threw.
                return eventsResponse != null && eventsResponse.Success
                    ? eventsResponse.Response
                    : new List<EventItem>();
            }
            catch (Exception ex)
            {
                // The entry is dropped so that whatever is stored under this key is not served
                // again on the next call.
                await _blobCache.Invalidate(eventsCacheKey);
                return null;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Same caching and failure scheme as FetchEventsItems, with keys under the magazine
        /// prefix.
        /// </summary>
        public async Task<List<NewsItem>> FetchNewsItems(int offset, int numberOfResults, string filter = null, bool forced = false)
        {
            var request = new NewsItemsRequest(offset, numberOfResults, filter);
            request.AppId = Constants.AppName;
            var magazineCacheKey = $"{CacheKeyMagazine}_{offset}_{numberOfResults}_{filter}";
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                //Get and fetch cause will check if there is a cache, otherwise will execute the wbservice. If not it will update the cache if there is internet conection. 
                var newsResponse = await GetAndFetchLatest( magazineCacheKey, () => { return _webService.FetchNewsItems(request, CancellationToken.None); }, forceFetch: forced);
                return newsResponse != null && newsResponse.Success ? newsResponse.Response : new List<NewsItem>();
            }
            catch (Exception ex)
            {
                await _blobCache.Invalidate(magazineCacheKey);
                return null;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Detail lookups go straight to the web service with no caching; an unsuccessful response
        /// or an exception gives null.
        /// </summary>
        public async Task<Models.Events.EventDetailItem> FetchEventsDetail(int id)
        {
            var request = new NewsDetailRequest(id);
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                var detailResponse = await _webService.FetchEventsDetail(request, CancellationToken.None);
                return detailResponse.Success ? detailResponse.Response : null;
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Uncached like FetchEventsDetail; null on an unsuccessful response or an exception.
        /// </summary>
        public async Task<NewsDetailItem> FetchNewsDetail(int id)
        {
            var request = new NewsDetailRequest(id);
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                var detailResponse = await _webService.FetchNewsDetail(request, CancellationToken.None);
                return detailResponse.Success ? detailResponse.Response : null;
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// The whole blob cache is cleared first, before the request is even sent, so cached pages
        /// are dropped even if the post fails.
        /// </summary>
        public async Task<bool> SubmitDealers(List<Dealer> selectedDealers)
        {
            await ClearCache();
            var userDetails = Settings.GetUserDetailInfo();
            userDetails.SetSelectedDealers(selectedDealers);
            // Only dealers flagged Selected go into the id list; a null list leaves dealerIds null
            // instead of throwing.
            var dealerIds = selectedDealers?.Where(d => d.Selected).Select(d => d.Id).ToList();
            var userUpdateRequest = new UserUpdateRequest(userDetails,
                dealerIds);

            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                // The && short-circuits, so the dealers are saved locally only after the server
                // accepts the update.
                return (await _webService.PostUserData(userUpdateRequest)).Success &&
                       Settings.SaveUserDealers(selectedDealers);
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Cached per VIN with the default ten-minute limit; an unsuccessful response gives null,
        /// and a thrown error also drops the cache entry.
        /// </summary>
        public async Task<Vehicle> GetVehicleDetail(string vin)
        {
            var request = new VehicleHistoryItemRequest(vin);
            var vehicleDetailCacheKey = $"{CacheKeyVehicle}_{vin}";
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                var vehicleDetailResponse = await GetAndFetchLatest(vehicleDetailCacheKey, () =>
                {
                    return _webService.FetchVehicleDetail(request);
                });
                return vehicleDetailResponse != null && vehicleDetailResponse.Success ? vehicleDetailResponse.Response : null;
            }
            catch (Exception ex)
            {
                await _blobCache.Invalidate(vehicleDetailCacheKey);
                return null;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Same pattern as GetVehicleDetail, with keys under the history prefix.
        /// </summary>
        public async Task<IEnumerable<VehicleHistoryItem>> GetVehicleHistory(string vin)
        {
            var request = new VehicleHistoryItemRequest(vin);
            CrossDevice.Current.RequestNetworkIndicator();
            var vehicleHistoryItemCacheKey = $"{CacheKeyHistory}_{vin}";
            try
            {
                var historiesResponse = await GetAndFetchLatest(vehicleHistoryItemCacheKey, () =>
                {
                    return _webService.FetchVehicleHistory(request);
                });
                return historiesResponse != null && historiesResponse.Success ? historiesResponse.Response : null;
            }
            catch (Exception ex)
            {
                await _blobCache.Invalidate(vehicleHistoryItemCacheKey);
                return null;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Uncached; the request carries the app name, page offset, page size constant, the
        /// second-hand type and the optional filters. Any failure returns VehiclePage.Empty()
        /// instead of null.
        /// </summary>
        public async Task<VehiclePage> FetchAllSecondHandCars(int offset, List<FilterParam> filters = null)
        {
            // Pages hold 18 cars, and offset is passed through unchanged.
            var request = new SecondHandStockRequest(Constants.AppName, offset, Constants.NumberOfSecondHandOrStockCars, FilterType.SecondHand, filters);
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                var response = await _webService.FetchSecondHandStockCars(request);
                return response.Success ? response.Response : VehiclePage.Empty();
            }
            catch (Exception ex)
            {
                return VehiclePage.Empty();
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Same as FetchAllSecondHandCars except for FilterType.Stock; both go through one web
        /// service method, and the type tells them apart.
        /// </summary>
        public async Task<VehiclePage> FetchAllStockCars(int offset, List<FilterParam> filters = null)
        {
            var request = new SecondHandStockRequest(Constants.AppName, offset, Constants.NumberOfSecondHandOrStockCars, FilterType.Stock, filters);
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                var response = await _webService.FetchSecondHandStockCars(request);
                return response.Success ? response.Response: VehiclePage.Empty();
            }
            catch (Exception ex)
            {
                return VehiclePage.Empty();
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        public async Task<CarDetail> FetchSecondHandStockDetail(int id)
        {
            var request = new SecondHandStockDetailRequest(Constants.AppName, id);
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                var cacheKey = $"{CacheKeySecondHandOrStockCarDetail}_{id}";
                // Car details use a 90-second limit instead of ten minutes: an entry cached two
                // minutes ago triggers a fetch, one cached a minute ago does not. Success is not
                // checked here, so any non-null response's payload is returned.
                var response = await GetAndFetchLatest(cacheKey, () => _webService.FetchDetailSecondHandStockCar(request), new TimeSpan(0,1,30));
                return response?.Response;
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Seven requests run one after another; each successful response replaces the matching
        /// local data, and a failed one does not stop the later ones. Returns true only when all
        /// seven succeed. There is no try block here, so exceptions reach the caller;
        /// LoginAndFetchData, Sync and ChangeLanguage all catch them.
        /// </summary>
        public async Task<bool> GetOrUpdateAppContent()
        {
            //When the app updates their content, we invalidate the cache to ensure the updated info is displayed
            await ClearCache();
            var request = new BaseRequest(Constants.AppName);

            // User details go to Settings rather than to the data service.
            ServerResponse<UserDetail> userDetailResponse = await  _webService.FetchUserDetails(request);
            if (userDetailResponse.Success)
            {
                Settings.SaveUserDetailInfo(userDetailResponse.Response);
            }

            var menuResponse = await _webService.FetchMenuItems(request);
            if (menuResponse.Success)
            {
                await SaveList(menuResponse.Response);
            }

            var dashboardResponse = await _webService.FetchDashboardData(request);
            if (dashboardResponse.Success)
            {
                await SaveList(dashboardResponse.Response);
            }

            var dealersResponse = await _webService.FetchDealers(request);
            if (dealersResponse.Success)
            {
                await SaveList(dealersResponse.Response);
            }

            var vehicleResponse = await _webService.FetchVehicles(request);
            if (vehicleResponse.Success)
            {
                await SaveList(vehicleResponse.Response);
            }

            var filtersResponse = await _webService.FetchFilters(request);
            if (filtersResponse.Success)
            {
                await SaveFilters(filtersResponse.Response);
            }

            var languageResponse = await _webService.FetchLanguages(request);
            if (languageResponse.Success)
            {
                await SaveList(languageResponse.Response);
            }

            return userDetailResponse.Success && menuResponse.Success && dashboardResponse.Success &&
                   dealersResponse.Success && vehicleResponse.Success && filtersResponse.Success && languageResponse.Success;
        }

        /// <summary>
        /// Reads local storage only, sorted by Id, so the result reflects the last sync that saved
        /// menu items.
        /// </summary>
        public async Task<IEnumerable<MenuItem>> GetMenuItems()
        {
            return (await _dataService.GetAll<MenuItem>()).OrderBy(x => x.Id).ToList();
        }

        public async Task<IEnumerable<Vehicle>> GetVehicles()
        {
            return await _dataService.GetAll<Vehicle>();
        }

        public async Task<IEnumerable<DashboardItem>> GetDashboardItems()
        {
            return await _dataService.GetAll<DashboardItem>();
        }

        public async Task<IEnumerable<Dealer>> GetDealers()
        {
            return await _dataService.GetAll<Dealer>();
        }

        public async Task<IEnumerable<Filter>> GetFilters()
        {
            // Top-level filters are rows whose parent id is null or empty. Each then gets its
            // Options from the rows whose ParentRelationId equals its Pk, rebuilding the tree that
            // SaveFilters flattened, with one query per top-level filter.
            var filters = (await _dataService.GetAll<Filter>(f => f.ParentRelationId == null || f.ParentRelationId == ""))?.ToList();
            if (filters == null) return null;
            foreach (var filter in filters)
            {
                var subOptions = await _dataService.GetAll<Filter>(f => f.ParentRelationId == filter.Pk);
                filter.Options = subOptions?.ToList();
            }

            return filters;
        }

        /// <summary>
        /// Uses the stored username; false on a rejected change or any exception.
        /// </summary>
        public async Task<bool> ChangePassword(string oldPassword, string newPassword)
        {
            var changePasswordRequest = new ChangePasswordCredentials(Settings.Username,
                oldPassword, newPassword, Constants.AppName);
            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                return (await _webService.ChangePassword(changePasswordRequest)).Success;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        /// <summary>
        /// Sends the user record with the new locale and the current dealer ids; on success it
        /// stores the language and runs a full content sync.
        /// </summary>
        public async Task<bool> ChangeLanguage(string language)
        {
            var userDetails = Settings.GetUserDetailInfo();
            userDetails.SetLocale(language);
            // Unlike SubmitDealers, no Selected filter is applied: every dealer in the stored user
            // record is sent.
            var dealerIds = userDetails.Dealers?.Select(d => d.Id).ToList();
            var userUpdateRequest = new UserUpdateRequest(userDetails, dealerIds);

            CrossDevice.Current.RequestNetworkIndicator();
            try
            {
                var response = await _webService.PostUserData(userUpdateRequest);
                if (response.Success)
                {
                    // The language is saved before the sync, so it stays changed even when the
                    // sync fails and false is returned.
                    Settings.Language = language;
                    if(!await GetOrUpdateAppContent())
                        return false;
                }

                return response.Success;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                CrossDevice.Current.ReleaseNetworkIndicator();
            }
        }

        public async Task<IEnumerable<Language>> GetLanguages()
        {
            return await _dataService.GetAll<Language>();
        }

        /// <summary>
        /// When IsNotNullOrEmpty is false nothing is written, so a successful response with no
        /// items keeps the earlier stored rows. Otherwise all stored rows of type T are deleted
        /// before the new ones are added, replacing the table as a whole.
        /// </summary>
        private async Task SaveList<T>(List<T> items) where T : class, new()
        {
            if (items.IsNotNullOrEmpty())
            {
                await _dataService.DeleteAll<T>();
                await _dataService.AddAll(items);
            }
        }

        /// <summary>
        /// Flattens the tree into one list for a single SaveList call: each top-level filter is
        /// followed by its options, each option stamped with the parent's Pk. A filter with Pk
        /// "brand" and two options yields three rows, the two options carrying ParentRelationId
        /// "brand", which GetFilters uses to nest them again.
        /// </summary>
        private async Task SaveFilters(List<Filter> filterList)
        {
            if (!filterList.IsNotNullOrEmpty()) return;
            var result = new List<Filter>();
            foreach (var filter in filterList)
            {
                var options = filter.Options;
                result.Add(filter);
                foreach (var option in options)
                {
                    option.ParentRelationId = filter.Pk;
                    result.Add(option);
                }
            }

            await SaveList(result);
        }

        /// <summary>
        /// With forceFetch the cache is bypassed: the fetch runs, its result is stored without an
        /// expiration and returned, and a throwing fetch reaches the caller's catch. Otherwise
        /// Akavache's GetAndFetchLatest emits the cached entry first when one exists and fetches
        /// when the predicate reports it stale, so the first value awaited here is the cached one
        /// if present, else the fresh one.
        /// </summary>
        private async Task<T> GetAndFetchLatest<T>(string key, Func<Task<T>> fetchFunc,TimeSpan? customMaxCacheTime = null, bool forceFetch = false) where T : class
        {
            var response = default(T);
            if (forceFetch)
            {
                response = await fetchFunc();
                await _blobCache.InsertObject(key, response);
                return response;
            }
            var cachedItems = _blobCache.GetAndFetchLatest(key, fetchFunc,
                offset =>
                {
                    // An entry is stale when its age exceeds the limit: with the default ten
                    // minutes, an entry written 12 minutes ago fetches again and one written 8
                    // minutes ago does not.
                    TimeSpan elapsed = DateTimeOffset.Now - offset;
                    TimeSpan keepCacheIfYounger = customMaxCacheTime ?? _maxCacheTime;
                    return elapsed > keepCacheIfYounger;
                },
                 DateTime.Now.Add(new TimeSpan(1, 0, 0, 0)));
            // Errors in this subscription are ignored; the value returned comes from the awaited
            // first element below.
            cachedItems.Subscribe(latest => { response = latest; }, ex => { });
            // FirstOrDefaultAsync yields null when the sequence ends with no value, which is why
            // callers test the response for null.
            response = await cachedItems.FirstOrDefaultAsync();
            return response;
        }

        /// <summary>
        /// Invalidates every entry in the blob cache, not only those under this class's prefixes;
        /// SubmitDealers and GetOrUpdateAppContent both call it.
        /// </summary>
        private async Task ClearCache()
        {
            await _blobCache.InvalidateAll();
        }
    }
}
