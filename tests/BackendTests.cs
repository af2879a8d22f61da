/*
 * Drives the core facade against the local test backend that TestServer provides, covering login
 * and initial sync, token refresh, paging and filtering of stock cars, news and event lists, news
 * details and push registration. Each test gets a fresh facade from TestServer.Facade(). Every
 * test except the wrong-password one logs in first, because the later calls work on the session
 * and synced data that LoginAndFetchData leaves in Settings. Some tests change backend state or
 * Settings on purpose and then check how the facade reacts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using RaldaNix.MyDealer.Core;
using RaldaNix.MyDealer.Core.Helpers;
using Xunit;

namespace RaldaNix.MyDealer.Tests
{
    public class BackendTests
    {
        [Fact]
        public async Task LoginAndFetchDataFillsTheTablesAndSettings()
        {
            var facade = TestServer.Facade();

            // One call must both log in and sync: the asserts below expect the sync flag, the
            // user's profile fields and every list to be filled without any other setup.
            Assert.True(await facade.LoginAndFetchData(TestServer.Username, TestServer.Password));

            Assert.True(Settings.InitialSyncDone);
            Assert.Equal("Jan", Settings.Firstname);
            Assert.Equal("nl-BE", Settings.Language);
            Assert.Contains((await facade.GetMenuItems()), m => m.Id == 20 && m.Url.EndsWith("/external/appointment"));
            // The tiles are compared by module id after sorting, so only the set of modules is
            // checked and a change in tile order doesn't fail the test.
            Assert.Equal(new[] { 1, 6, 7, 15 }, (await facade.GetDashboardItems()).Select(d => d.ModuleId).OrderBy(i => i));
            Assert.Equal(4, (await facade.GetDealers()).Count());
            Assert.Equal(2, (await facade.GetVehicles()).Count());
            // Single throws if filter 1 is missing or occurs twice, so this also checks that a
            // top-level filter isn't stored twice.
            var fuel = (await facade.GetFilters()).Single(f => f.Id == 1);
            Assert.Equal(3, fuel.Options.Count);
            Assert.Equal(3, (await facade.GetLanguages()).Count());
        }

        [Fact]
        public async Task AWrongPasswordFails()
        {
            var facade = TestServer.Facade();

            // A refused login returns false and must leave InitialSyncDone false, so nothing
            // afterwards takes the sync for done.
            Assert.False(await facade.LoginAndFetchData(TestServer.Username, "wrong"));
            Assert.False(Settings.InitialSyncDone);
        }

        [Fact]
        public async Task AnExpiredTokenIsRefreshedAndAFailedRefreshIsReported()
        {
            var facade = TestServer.Facade();
            Assert.True(await facade.LoginAndFetchData(TestServer.Username, TestServer.Password));
            // RefreshTokenExpired is the callback for a refresh that fails; the local flag records
            // whether it fired.
            var expired = false;
            facade.RefreshTokenExpired = () => expired = true;

            // Both sides expire: the backend rejects the old access token, and the stored expiry
            // is a minute in the past, so a refresh is needed whichever one the facade checks
            // first.
            TestServer.Backend.ExpireAccessTokens();
            Settings.TokenExpireTime = DateTime.Now.AddMinutes(-1).Ticks;
            var oldToken = Settings.Token;
            // With a refresh token the backend still knows, the call succeeds, a new access token
            // lands in Settings and the callback stays silent.
            Assert.NotNull(await facade.FetchNewsDetail(1));
            Assert.NotEqual(oldToken, Settings.Token);
            Assert.False(expired);

            TestServer.Backend.ExpireAccessTokens();
            Settings.TokenExpireTime = DateTime.Now.AddMinutes(-1).Ticks;
            // With a refresh token the backend doesn't know, the fetch returns null instead of
            // throwing and the callback fires.
            Settings.RefreshToken = "no-longer-valid";
            Assert.Null(await facade.FetchNewsDetail(1));
            Assert.True(expired);
        }

        [Fact]
        public async Task StockCarsComeInPagesOf18AndFilter()
        {
            var facade = TestServer.Facade();
            Assert.True(await facade.LoginAndFetchData(TestServer.Username, TestServer.Password));

            // The argument is an item offset, not a page number: offset 0 gives page 1 and offset
            // 18 gives page 2. The counts expect 23 cars in all, so 18 + 5 over 2 pages.
            var first = await facade.FetchAllStockCars(0);
            Assert.Equal(18, first.Items.Count);
            Assert.Equal(1, first.Currentpage);
            Assert.Equal(2, first.Totalpages);
            var second = await facade.FetchAllStockCars(18);
            Assert.Equal(2, second.Currentpage);
            Assert.Equal(5, second.Items.Count);
            // No id occurs on both pages, so the offset neither repeats nor overlaps items.
            Assert.Empty(first.Items.Select(c => c.Id).Intersect(second.Items.Select(c => c.Id)));

            // FilterParam pairs a filter id with chosen option ids; here option 1 of filter 1
            // keeps only diesel cars.
            var diesel = await facade.FetchAllStockCars(0, new List<FilterParam> { new FilterParam(1, new List<int> { 1 }) });
            Assert.NotEmpty(diesel.Items);
            Assert.All(diesel.Items, c => Assert.Contains(c.Details, d => d.Value == "Diesel"));
            // Adding a second filter leaves no match; an empty result reports 0 total pages, not
            // 1.
            var none = await facade.FetchAllStockCars(0, new List<FilterParam> { new FilterParam(1, new List<int> { 1 }), new FilterParam(2, new List<int> { 11 }) });
            Assert.Empty(none.Items);
            Assert.Equal(0, none.Totalpages);
        }

        [Fact]
        public async Task NewsAndEventsPagesAndFiltersAreEachFetchedAndCachedApart()
        {
            var facade = TestServer.Facade();
            Assert.True(await facade.LoginAndFetchData(TestServer.Username, TestServer.Password));

            // The first argument is an offset and the second a count. Starting at 1 must give the
            // same list shifted by one, so a cached first page is never returned for another
            // offset.
            var news = await facade.FetchNewsItems(0, 20);
            Assert.Equal(news.Skip(1).Select(n => n.Id), (await facade.FetchNewsItems(1, 20)).Select(n => n.Id));
            var events = await facade.FetchEventsItems(0, 20);
            Assert.Equal(events.Skip(1).Select(e => e.Id), (await facade.FetchEventsItems(1, 20)).Select(e => e.Id));
            // A title that matches nothing gives an empty list, not null and not the page fetched
            // just before.
            Assert.Empty(await facade.FetchEventsItems(0, 20, "no such title"));
        }

        [Fact]
        public async Task ANewsDetailCarriesItsBodyAndImages()
        {
            var facade = TestServer.Facade();
            Assert.True(await facade.LoginAndFetchData(TestServer.Username, TestServer.Password));

            var detail = await facade.FetchNewsDetail(2);

            Assert.Equal("Winterklaar met BMW", detail.Title);
            Assert.Contains("winter", detail.Body);
            Assert.Equal(3, detail.Images.Count);
            // Image paths come back as absolute URLs on the local test server, and an unknown id
            // gives null instead of throwing.
            Assert.StartsWith("http://127.0.0.1:", detail.Images[0]);
            Assert.Null(await facade.FetchNewsDetail(99));
        }

        [Fact]
        public async Task PushRegistrationAndUpdate()
        {
            var facade = TestServer.Facade();
            Assert.True(await facade.LoginAndFetchData(TestServer.Username, TestServer.Password));
            // An authorized call is made first, so a bearer token is already in use when the push
            // calls follow.
            Assert.NotNull(await facade.FetchNewsDetail(1));

            // Registering stores the backend's registration id in Settings, and the backend maps
            // that id to the device token.
            Assert.True(await facade.RegisterDeviceToPushService("token-1"));
            var id = Settings.DeviceRegistrationId;
            Assert.Equal("token-1", TestServer.Backend.PushRegistrations[id]);
            // The user's bearer token stays with the backend's own calls.
            Assert.True(string.IsNullOrEmpty(TestServer.Backend.PushAuthorization));
            // An update reuses the stored id and replaces the token under it instead of adding
            // another registration.
            Assert.True(await facade.UpdateDeviceInPushService("token-2"));
            Assert.Equal("token-2", TestServer.Backend.PushRegistrations[id]);

            // An id the push service doesn't know makes the update return false.
            Settings.DeviceRegistrationId = "unknown";
            Assert.False(await facade.UpdateDeviceInPushService("token-3"));
        }
    }
}
