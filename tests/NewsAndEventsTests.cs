/*
 * Covers news and event flows in the headless app: dashboard tiles opening their details, the
 * magazine overview through a detail to the image gallery, an event saved to the calendar, and
 * pull-to-refresh after the backend's events change. Screens are driven through TestServer as in
 * the other screen tests. The refresh test changes the shared backend event list and restores it
 * in finally, so later tests see the seeded events.
 */
using System.Linq;
using RaldaNix.MyDealer.Core;
using RaldaNix.MyDealer.Host;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace RaldaNix.MyDealer.Tests
{
    public class NewsAndEventsTests
    {
        [Fact]
        public void DashboardTilesOpenTheirDetails()
        {
            var screen = TestServer.Launch(signedIn: true);
            var dashboard = screen.Top<DashboardViewModel>();

            // This pick opens a news detail, and back returns to the dashboard before the next
            // tile is tried.
            screen.Do("pick 2 0");
            Assert.Equal("De nieuwe BMW X3", screen.Top<NewsDetailViewModel>().Detail.Subtitle);
            screen.Do("back");
            // Tiles are chosen by ModuleId: 7 opens a second-hand car detail and 15 an event
            // detail.
            screen.Run(dashboard.TileClickedCommand, dashboard.DashboardListSource.First(t => t.ModuleId == 7));
            Assert.Equal(124, screen.Top<SecondHandDetailViewModel>().Detail.Id);
            screen.Do("back");
            screen.Run(dashboard.TileClickedCommand, dashboard.DashboardListSource.First(t => t.ModuleId == 15));
            Assert.Equal("Opendeurdagen", screen.Top<EventsDetailViewModel>().Detail.Subtitle);
        }

        [Fact]
        public void NewsOverviewThenDetailThenTheGalleryAtTheTappedImage()
        {
            var screen = TestServer.OpenFromMenu("Magazine");
            var overview = screen.Top<OverviewMagazine2ViewModel>();
            Assert.Equal(3, overview.Tiles.Count);

            screen.Do("pick 1 1");
            var detail = screen.Top<NewsDetailViewModel>();
            Assert.Equal("Winterklaar met BMW", detail.Detail.Subtitle);
            Assert.Equal(3, detail.Detail.Images.Count);
            // Tapping the second image, found by its file name, opens the carousel at index 1,
            // which the page shows as 2 / 3.
            var gallery = screen.TapOn("news-2-2.jpg");

            var carousel = screen.Top<ImageCarouselViewModel>();
            Assert.Equal(1, carousel.Position);
            Assert.Contains("2 / 3", gallery);
            screen.Do("back");
            Assert.IsType<NewsDetailPage>(screen.TopPage);
        }

        [Fact]
        public void EventsOverviewThenDetailWithTheListDatesThenSaveToCalendar()
        {
            var screen = TestServer.OpenFromMenu("Evenementen");
            screen.Top<EventsViewModel>();

            screen.Do("pick 1 1");
            var detail = screen.Top<EventsDetailViewModel>();
            Assert.Equal("Rijtraining op circuit", detail.Detail.Subtitle);
            var output = screen.TapOn(Translations.SaveEventButtonText);

            // Saving writes a calendar entry with the event's title and its start and end times.
            Assert.Contains("[calendar] Rijtraining op circuit 2027-03-05 09:00 - 2027-03-05 17:00", output);
        }

        [Fact]
        public void PullToRefreshFetchesAnew()
        {
            var screen = TestServer.OpenFromMenu("Evenementen");
            var events = screen.Top<EventsViewModel>();
            var seeded = TestServer.Backend.Data.Events.ToList();
            // With one of the two events removed, a single tile after refresh shows the list was
            // fetched again and not served from the earlier result.
            TestServer.Backend.Data.Events.RemoveAt(1);
            try
            {
                screen.Run(events.RefreshCommand);
                Assert.Single(events.Tiles);
            }
            finally
            {
                TestServer.Backend.Data.Events.Clear();
                TestServer.Backend.Data.Events.AddRange(seeded);
            }
        }
    }
}
