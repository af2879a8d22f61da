/*
 * Tests core pieces apart from the backend screens. These are the DataService store of Filter rows
 * linked by ParentRelationId, Settings and OAuthSession writing through to settings.json, and
 * DroidDevice telling phone from tablet and mapping the network status. The remaining pieces are
 * Translations per culture and AsyncLock. Boot.InitPlatform() runs before a DataService is made.
 * The device tests set the Android display metrics or context objects themselves, and the shared
 * display metrics are restored in finally so later tests see the originals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using Android.Util;
using Plugin.Settings;
using Quavirel.Plugin.Device;
using Quavirel.Plugin.Device.Abstractions;
using RaldaNix.MyDealer.Core;
using RaldaNix.MyDealer.Core.Helpers;
using RaldaNix.MyDealer.Host;
using Xunit;

namespace RaldaNix.MyDealer.Tests
{
    public class CoreTests
    {
        [Fact]
        public async Task DataServiceStoresReadsAndDeletesAFilterWithItsOptions()
        {
            Boot.InitPlatform();
            var dataService = new DataService();
            // The table is emptied first so the counts below are exact whatever earlier runs left
            // behind.
            await dataService.DeleteAll<Filter>();
            var filter = new Filter { Id = 1, Description = "Fuel" };
            var options = new[] { new Filter { Id = 10, Description = "Diesel" }, new Filter { Id = 11, Description = "Petrol" } };
            // Options point to their parent by its Pk, not its Id.
            foreach (var option in options)
                option.ParentRelationId = filter.Pk;

            await dataService.AddAll(new[] { filter }.Concat(options));

            // Top-level filters are those whose ParentRelationId is null or empty; the query
            // accepts both.
            var top = await dataService.GetAll<Filter>(f => f.ParentRelationId == null || f.ParentRelationId == "");
            Assert.Equal("Fuel", Assert.Single(top).Description);
            var stored = await dataService.GetAll<Filter>(f => f.ParentRelationId == filter.Pk);
            Assert.Equal(new[] { 10, 11 }, stored.Select(o => o.Id).OrderBy(i => i));
            // Get looks up one row by its Pk.
            Assert.Equal("Petrol", (await dataService.Get<Filter>(options[1].Pk)).Description);

            // Deleting one option leaves the parent and the other option: 3 - 1 = 2 rows.
            await dataService.Delete(options[0]);
            Assert.Equal(2, (await dataService.GetAll<Filter>()).Count);
            await dataService.DeleteAll<Filter>();
            Assert.Empty(await dataService.GetAll<Filter>());
        }

        [Fact]
        public void SettingsAndSessionSurviveANewSettingsInstance()
        {
            // Both calls write through to settings.json, so a new FileSettings reading that file
            // sees the values under these keys.
            Settings.Username = "jan@example.com";
            new OAuthSession().UpdateSession("bearer", "access", "refresh", 42);

            var reread = new FileSettings(Path.Combine(DataFolder.Path, "settings.json"));
            Assert.Equal("jan@example.com", reread.GetValueOrDefault("username_key", ""));
            Assert.Equal("access", reread.GetValueOrDefault("token_key", ""));
            Assert.Equal("refresh", reread.GetValueOrDefault("refresh_token_key", ""));
            // The expiry is stored exactly as passed, 42, and read back as a long.
            Assert.Equal(42L, reread.GetValueOrDefault("token_expire_time", 0L));
            // Read as ticks, the unit the other tests store in TokenExpireTime, 42 lies long in
            // the past, so the token reports expired.
            Assert.True(new OAuthSession().IsTokenExpired);
        }

        /// <summary>
        /// As physical diagonals, with Xxhigh at 480 dpi and High at 240 dpi, the first row gives
        /// about 2203 / 480 ≈ 4.6 inches, a phone. The second gives 2264 / 240 ≈ 9.4 inches, a
        /// tablet.
        /// </summary>
        [Theory]
        [InlineData(1080, 1920, DisplayMetricsDensity.Xxhigh, true)]
        [InlineData(1200, 1920, DisplayMetricsDensity.High, false)]
        public void DroidDeviceTellsPhoneFromTabletByTheDiagonal(int width, int height, DisplayMetricsDensity density, bool phone)
        {
            // Resources.System.DisplayMetrics is shared state, so the old value is kept and put
            // back in finally.
            var previous = Resources.System.DisplayMetrics;
            Resources.System.DisplayMetrics = new DisplayMetrics { WidthPixels = width, HeightPixels = height, DensityDpi = density };
            try
            {
                var device = new DroidDevice();
                Assert.Equal(phone, device.IsPhone);
                Assert.Equal(!phone, device.IsTablet);
            }
            finally
            {
                Resources.System.DisplayMetrics = previous;
            }
        }

        [Fact]
        public void DroidDeviceMapsTheActiveNetwork()
        {
            var context = new Context { PackageName = Constants.AppId };
            var device = new DroidDevice { Context = context };
            // With no active network info, the status is NotAvailable.
            Assert.Equal(ENetworkStatus.NotAvailable, device.NetworkStatus);

            context.Connectivity.ActiveNetworkInfo = new NetworkInfo { IsAvailable = true, IsConnected = true, Type = ConnectivityType.Wifi };
            Assert.Equal(ENetworkStatus.ReachableViaWIFI, device.NetworkStatus);
            // Wi-Fi while roaming is reported as WWAN, not as Wi-Fi.
            context.Connectivity.ActiveNetworkInfo.IsRoaming = true;
            Assert.Equal(ENetworkStatus.ReachableViaWWAN, device.NetworkStatus);
            context.Connectivity.ActiveNetworkInfo = new NetworkInfo { IsAvailable = true, IsConnected = true, Type = ConnectivityType.Mobile };
            Assert.Equal(ENetworkStatus.ReachableViaWWAN, device.NetworkStatus);
            // An active network that isn't connected counts as not available.
            context.Connectivity.ActiveNetworkInfo.IsConnected = false;
            Assert.Equal(ENetworkStatus.NotAvailable, device.NetworkStatus);
            Assert.Equal("0.0", device.AppVersionNumber);
        }

        [Fact]
        public void TranslationsPerLanguageWithPlaceholderAndAvailability()
        {
            Assert.Equal("Filter toepassen", Translations.GetString(nameof(Translations.ApplyFilter), new CultureInfo("nl")));
            Assert.Equal("Join Me@Raltatia", Translations.GetString(nameof(Translations.LoginTitle), new CultureInfo("en")));
            Assert.NotEqual(Translations.GetString("Back", new CultureInfo("fr")), Translations.GetString("Back", new CultureInfo("en")));
            // A missing key yields the key with the language code in brackets in front, not an
            // exception or null.
            Assert.Equal("[en]NoSuchKey", Translations.GetString("NoSuchKey", new CultureInfo("en")));
            Assert.True(Translations.IsLanguageAvailable("fr"));
            // French has translations; German has none.
            Assert.False(Translations.IsLanguageAvailable("de"));
        }

        [Fact]
        public async Task AsyncLockLetsOneCallerInAtATime()
        {
            var asyncLock = new AsyncLock();
            var inside = 0;
            var most = 0;
            var order = new List<int>();

            // Each caller holds the lock across an await, so a second caller getting in during the
            // delay would push most above 1.
            async Task Caller(int id)
            {
                using (await asyncLock.LockAsync())
                {
                    most = Math.Max(most, ++inside);
                    await Task.Delay(50);
                    order.Add(id);
                    inside--;
                }
            }

            // Caller 1 runs until its delay while holding the lock before caller 2 starts, so
            // caller 2 must wait and the order comes out 1 then 2.
            var first = Caller(1);
            var second = Caller(2);
            await Task.WhenAll(first, second);
            Assert.Equal(1, most);
            Assert.Equal(new[] { 1, 2 }, order);
        }
    }
}
