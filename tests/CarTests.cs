/*
 * Runs the car screens headlessly through TestServer: the stock list with its load-more button,
 * the second-hand list with its filter page and empty state, a second-hand detail with its contact
 * link, and vehicle history with its vehicle popup. Each test opens a screen from the menu and
 * drives it with TapOn, Run and Do. It reads view models with Top<T>() and the rendered page text
 * with Settle(). The text commands passed to Do, such as pick and tap, refer to elements by the
 * numbers they carry in that rendered text.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using RaldaNix.MyDealer.Core;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace RaldaNix.MyDealer.Tests
{
    public class CarTests
    {
        [Fact]
        public void StockLoadsMoreFromOffset18UntilTheButtonHides()
        {
            var screen = TestServer.OpenFromMenu("Stock");
            var stock = screen.Top<StockViewModel>();
            // The first page holds 18 cars and more remain, so the load-more button is visible.
            Assert.Equal(18, stock.ItemListSource.Count);
            Assert.False(stock.HideShowMoreButton);

            // Load more continues from offset 18, the count already shown, and appends the last 5
            // cars. 18 + 5 = 23, all distinct, after which no more remain and the button hides.
            screen.TapOn(Translations.LoadMore);

            Assert.Equal(23, stock.ItemListSource.Count);
            Assert.Equal(23, stock.ItemListSource.Select(c => c.Id).Distinct().Count());
            Assert.True(stock.HideShowMoreButton);
            // Settle returns the rendered page text, and the hidden button must be gone from it.
            Assert.DoesNotContain(Translations.LoadMore, screen.Settle());
            Assert.False(stock.ShowEmptyState);

            // A page disposed before it was ever laid out has no cars to release yet.
            lock (HeadlessForms.MainThread)
                new StockPage { BindingContext = stock }.Dispose();
            // Disposing the page sets DisposeChildren on its view model, even though no cars had
            // been laid out.
            Assert.True(stock.DisposeChildren);
        }

        [Fact]
        public void AFilterNarrowsTheListShowsTheEmptyStateAndIsCleared()
        {
            var screen = TestServer.OpenFromMenu("Tweedehands");
            var cars = screen.Top<SecondHandViewModel>();

            // With no filter active, FilterCarsCommand opens the filter page; run again while a
            // filter is active, it clears the filter and restores the first 18 cars, as checked
            // below.
            screen.Run(cars.FilterCarsCommand);
            var filter = screen.Top<SecondHandFilterViewModel>();
            Assert.Equal(new[] { "Brandstof", "Merk" }, filter.Filters.Select(f => f.Title));
            // Applying with nothing picked shows the FiltersEmpty message and stays on the filter
            // page.
            Assert.Contains(Translations.FiltersEmpty, screen.TapOn(Translations.ApplyFilter));
            Assert.IsType<StockFilterPage>(screen.TopPage);

            // This pick selects the option that keeps only electric cars, 3 of them.
            screen.Do("pick 3 2");
            screen.TapOn(Translations.ApplyFilter);
            Assert.IsType<StockPage>(screen.TopPage);
            Assert.True(cars.IsFilterActive);
            Assert.Equal(3, cars.ItemListSource.Count);
            Assert.All(cars.ItemListSource, c => Assert.Contains(c.Details, d => d.Value == "Elektrisch"));

            screen.Run(cars.FilterCarsCommand);
            Assert.False(cars.IsFilterActive);
            Assert.Equal(18, cars.ItemListSource.Count);

            // Options from two filters are picked by switching SelectedFilter between picks;
            // together they match no car, so the list empties and the no-vehicles text shows.
            screen.Run(cars.FilterCarsCommand);
            filter = screen.Top<SecondHandFilterViewModel>();
            screen.Do("pick 3 2");
            filter.SelectedFilter = filter.Filters[1];
            screen.Do("pick 3 1");
            screen.TapOn(Translations.ApplyFilter);
            Assert.Empty(cars.ItemListSource);
            Assert.True(cars.ShowEmptyState);
            Assert.Contains(Translations.NoVehiclesFound, screen.Settle());
        }

        [Fact]
        public void ASecondHandDetailShowsItsPriceAndSpecifications()
        {
            var screen = TestServer.OpenFromMenu("Tweedehands");
            var cars = screen.Top<SecondHandViewModel>();

            // ItemSelectedCommand takes the chosen car as its parameter.
            screen.Run(cars.ItemSelectedCommand, cars.ItemListSource[2]);

            var detail = screen.Top<SecondHandDetailViewModel>();
            Assert.Equal(cars.ItemListSource[2].Id, detail.Detail.Id);
            // The price text starts with the euro sign followed by a space.
            Assert.StartsWith("€ ", detail.Price);
            // Specifications are (label, value) tuples in this fixed order, with the contact line
            // last.
            Assert.Equal(new[] { "Brandstof", "Bouwjaar", "Kilometerstand", "Kleur", "Contact" }, detail.Specifications.Select(s => s.Item1));
            Assert.Equal(3, detail.Images.Count);
            var page = screen.Settle();
            Assert.Contains(detail.Price, page);
            // The contact line, tappable right after the three gallery images, mails the seller.
            Assert.Contains(" 4. [tap] sales@example.com", page);
            Assert.Contains("[open] mailto:sales@example.com?", screen.Do("tap 4"));

            // New images and specifications replace the ones shown.
            lock (HeadlessForms.MainThread)
            {
                detail.Images = new ObservableCollection<string>(detail.Images);
                detail.Specifications = new ObservableCollection<Tuple<string, string>>(detail.Specifications);
            }
            page = screen.Settle();
            // Each image URL and the contact line occur once in the text after the reassignment,
            // so the old rows were replaced and not kept beside the new ones.
            Assert.Single(Regex.Matches(page, Regex.Escape(detail.Images[0])));
            Assert.Single(Regex.Matches(page, "sales@example.com"));
        }

        [Fact]
        public void HistoryOfTheFirstVehicleThenOfOneChosenInThePopUp()
        {
            var screen = TestServer.OpenFromMenu("Historiek");
            var history = screen.Top<HistoryViewModel>();
            // History opens on the first vehicle and lists its entries in this order.
            Assert.Equal("BMW 320d Touring", history.SelectedVehicle.Title);
            Assert.Equal(new[] { "Grote onderhoudsbeurt", "Winterbanden gemonteerd" }, history.History.Select(h => h.Title));

            // PickVehicleCommand shows a popup over the history page; picking there closes it and
            // reloads the history for the chosen vehicle.
            screen.Run(history.PickVehicleCommand);
            Assert.IsType<CarSelectPopUpPage>(screen.TopPage);
            screen.Do("pick 1 1");

            Assert.IsType<HistoryPage>(screen.TopPage);
            Assert.Equal("BMW 118i", history.SelectedVehicle.Title);
            Assert.Equal("Eerste onderhoud", Assert.Single(history.History).Title);
        }
    }
}
