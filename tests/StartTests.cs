/*
 * Checks what the app shows right after launch against the in-process backend. A signed-out start
 * shows registration, while a signed-in, synced start shows the master-detail main screen with its
 * menu and dashboard. Push notifications are followed both at launch and while the app is open.
 * Screens are driven with the console-style commands of Do and inspected through the page on top
 * and its binding context.
 */
using System.Linq;
using RaldaNix.MyDealer.Core;
using RaldaNix.MyDealer.Core.Helpers;
using RaldaNix.MyDealer.Host;
using Xamarin.Forms;
using Xunit;

namespace RaldaNix.MyDealer.Tests
{
    public class StartTests
    {
        [Fact]
        public void AFreshStartOpensTheRegistration()
        {
            var screen = TestServer.Launch(signedIn: false);

            Assert.IsType<RegisterPage>(screen.TopPage);
            Assert.IsType<RegisterViewModel>(screen.TopPage.BindingContext);
        }

        [Fact]
        public void AfterTheInitialSyncTheStartOpensTheMainScreenAndSyncs()
        {
            var screen = TestServer.Launch(signedIn: true);

            var main = Assert.IsType<MvxBaseMDPage>(Application.Current.MainPage);
            var menu = (MainMenuViewModel)main.Master.BindingContext;
            // Menu ids are compared in display order, so reordering or adding an item breaks this
            // check; the dashboard is expected to list four entries and leave no sync request
            // pending.
            Assert.Equal(new[] { 9, 1, 2, 5, 6, 7, 8, 20 }, menu.MenuItems.Select(m => m.Id));
            var dashboard = Assert.IsType<DashboardViewModel>(Assert.IsType<DashboardPage>(screen.TopPage).BindingContext);
            Assert.Equal(4, dashboard.DashboardListSource.Count);
            Assert.False(Settings.RequestSync);
        }

        [Fact]
        public void APickedMenuItemShowsItsScreenInTheDetail()
        {
            var screen = TestServer.Launch(signedIn: true);

            screen.Do("tap 1");
            Assert.IsType<MainMenuPage>(screen.TopPage);
            // After the menu opens, picking index 1 of the list chooses the magazine overview.
            var page = screen.Do("pick 1 1");

            Assert.IsType<OverviewMagazine2Page>(screen.TopPage);
            Assert.Contains(Translations.MagazineTitle, page);
            var detail = (NavigationPage)((MasterDetailPage)Application.Current.MainPage).Detail;
            // The chosen screen replaces the detail's stack rather than being pushed onto it,
            // leaving exactly one page, and the menu is closed.
            Assert.Single(detail.Navigation.NavigationStack);
            Assert.False(((MasterDetailPage)Application.Current.MainPage).IsPresented);
        }

        [Fact]
        public void ALaunchFromANewsNotificationOpensThatArticle()
        {
            // A news category with its id opens that article on top of the main shell.
            var screen = TestServer.Launch(signedIn: true, new Core.Helpers.PushNotification { Category = "News", CategoryId = "2" });

            var article = Assert.IsType<NewsDetailViewModel>(Assert.IsType<NewsDetailPage>(screen.TopPage).BindingContext);
            Assert.Equal("Winterklaar met BMW", article.Detail.Subtitle);
            Assert.IsType<MvxBaseMDPage>(Application.Current.MainPage);

            // An article id without a category opens that event, under the events' title.
            screen = TestServer.Launch(signedIn: true, new Core.Helpers.PushNotification { CategoryId = "1" });
            var detail = screen.Top<EventsDetailViewModel>();
            Assert.Equal("Opendeurdagen", detail.Detail.Subtitle);
            Assert.Equal("Evenementen", detail.Title);
        }

        [Fact]
        public void ANotificationWhileOpenAsksThenOpensEventsOrAlertsWithoutCategory()
        {
            var screen = TestServer.Launch(signedIn: true);

            // The second argument answers the dialog that asks whether to open the notification;
            // "y" accepts it, and an event category then opens the events list.
            screen.Do("push {\"Category\":\"event\"}", "y\n");
            Assert.IsType<EventsPage>(screen.TopPage);
            Assert.NotEmpty(((EventsViewModel)screen.TopPage.BindingContext).Tiles);
            Assert.Equal("Evenementen", screen.Top<EventsViewModel>().Title);

            screen.Do("push {\"CategoryId\":\"1\"}", "y\n");
            Assert.Equal("Opendeurdagen", screen.Top<EventsDetailViewModel>().Detail.Subtitle);
            // Going back returns to the events list, which the next push must leave in place.
            screen.Do("back");

            // A push with neither category nor id prints the push error and changes no page.
            var output = screen.Do("push {\"Message\":\"hello\"}", "y\n");
            Assert.Contains(Translations.PushError, output);
            Assert.IsType<EventsPage>(screen.TopPage);
        }
    }
}
