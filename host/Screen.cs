/*
 * Drives the headless Forms app from text. Run prints the settled page, then for each input line
 * executes one command and prints again; commands and drawing both hold the main-thread lock. Each
 * drawing walks the visible logical tree of the top page and rebuilds the numbered item list that
 * commands refer to by 1-based number, and it sends appearing and disappearing when the top page
 * changes. Settle redraws until the text holds still, no busy marker shows and no HTTP request is
 * active.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Acr.UserDialogs;
using MvvmCross.Core.Views;
using MvvmCross.Forms.Presenter.Core;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using PushNotification.Plugin.Abstractions;
using RaldaNix.MyDealer.Core;
using RaldaNix.MyDealer.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Headless;

namespace RaldaNix.MyDealer.Host
{
    /// <summary>
    /// Stand-in for the renderer and the finger: prints the page on top as a numbered list of its
    /// visible controls and carries out the commands typed on standard input.
    /// </summary>
    public class Screen
    {
        /// <summary>
        /// Printed for the busy dialog and for running activity indicators, and searched for by
        /// Settle; all three uses rely on this one text.
        /// </summary>
        const string Busy = "   (busy)";

        readonly Application _application;
        /// <summary>
        /// Elements behind the numbers of the last drawing, in order; each drawing rebuilds the
        /// list, so a number is valid only for the screen last printed.
        /// </summary>
        readonly List<Element> _items = new List<Element>();
        Page _shown;

        /// <summary>
        /// Running sum of the changes the active-requests instrument reports; it is updated and
        /// read with Interlocked.
        /// </summary>
        static long _requests;
        static readonly MeterListener Requests = new MeterListener();

        public Screen(Application application)
        {
            _application = application;
        }

        /// <summary>
        /// Counts the HTTP requests in flight from .NET's own HTTP metrics; the screen waits for
        /// them as for a busy indicator, since a screen's work goes on after its indicator stops.
        /// </summary>
        static Screen()
        {
            // Listens only to the active-requests instrument of the System.Net.Http meter, whose
            // measurements are +1 and -1 changes, so their sum is the count of requests in flight.
            Requests.InstrumentPublished = (instrument, listener) =>
            {
                if (instrument.Meter.Name == "System.Net.Http" && instrument.Name == "http.client.active_requests")
                    listener.EnableMeasurementEvents(instrument);
            };
            Requests.SetMeasurementEventCallback<long>((instrument, change, tags, state) => Interlocked.Add(ref _requests, change));
            Requests.Start();
        }

        MasterDetailPage MasterDetail => _application.MainPage as MasterDetailPage;

        Page TopDetail => (MasterDetail?.Detail as NavigationPage)?.CurrentPage;

        /// <summary>
        /// The page the user sees: the top modal, else the open menu or the current detail page.
        /// </summary>
        public Page TopPage
        {
            get
            {
                // Takes the top modal from the main page's navigation, then unwraps master-detail
                // and navigation pages level by level. Example: a closed master-detail page whose
                // detail is a navigation page showing a content page gives that content page.
                var modal = _application.MainPage?.Navigation.ModalStack.LastOrDefault();
                Page page = modal ?? _application.MainPage;
                while (true)
                {
                    if (page is MasterDetailPage masterDetail)
                        page = masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail;
                    else if (page is NavigationPage navigation)
                        page = navigation.CurrentPage;
                    else
                        return page;
                }
            }
        }

        public void Run(TextReader input)
        {
            Console.WriteLine(Settle());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                if (line == "quit")
                    break;
                try
                {
                    Execute(line);
                }
                catch (Exception ex)
                {
                    // A failing command prints its innermost message, and the page is still
                    // printed afterwards.
                    Console.WriteLine($"[error] {ex.GetBaseException().Message}");
                }
                Console.WriteLine(Settle());
            }
        }

        /// <summary>
        /// type N text, tap N, pick N i, refresh, back, push json.
        /// </summary>
        public void Execute(string line)
        {
            // Splits into at most three parts, so in "type 2 hello world" the text "hello world"
            // keeps its space.
            var parts = line.Split(new[] { ' ' }, 3);
            // The finger acts on the main thread, as a platform's touch events do, so a screen's
            // continuations wait until its page is built and bound.
            lock (HeadlessForms.MainThread)
            switch (parts[0])
            {
                case "type":
                    // Numbers refer to the last drawing, and an out-of-range number throws, which
                    // Run reports.
                    var input = Item(parts[1]);
                    var text = parts.Length > 2 ? parts[2] : string.Empty;
                    if (input is InputView entry) entry.Text = text;
                    else if (input is SearchBar searchBar) searchBar.Text = text;
                    break;
                case "tap":
                    var item = Item(parts[1]);
                    // Buttons are clicked, switches flipped and the menu entry opens the master;
                    // any other view gets each of its tap recognizers fired.
                    if (item is Button button) button.SendClicked();
                    else if (item is Switch toggle) toggle.IsToggled = !toggle.IsToggled;
                    else if (item is MasterDetailPage masterDetail) masterDetail.IsPresented = true;
                    else if (item is View view)
                        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                            tap.SendTapped(view);
                    break;
                case "pick":
                    // The 0-based row index printed beside list rows, unlike the 1-based item
                    // numbers; without a third part this throws.
                    var index = int.Parse(parts[2]);
                    var picked = Item(parts[1]);
                    if (picked is ListView listView) listView.NotifyRowTapped(index, null);
                    else if (picked is Picker picker) picker.SelectedIndex = index;
                    else if (picked is CarouselView carousel) carousel.Position = index;
                    break;
                case "refresh":
                    // Only the first refreshable element on the top page is pulled, and a list
                    // view counts only when pull to refresh is enabled.
                    var pulled = TopPage?.Descendants().FirstOrDefault(e => e is RefreshView || e is ListView list && list.IsPullToRefreshEnabled);
                    if (pulled is ListView pulledList) ((IListViewController)pulledList).SendRefreshing();
                    else if (pulled is RefreshView refreshView) refreshView.IsRefreshing = true;
                    break;
                case "back":
                    // With the menu open and on top, back closes it; otherwise the MvvmCross
                    // presenter goes back.
                    if (MasterDetail?.IsPresented == true && TopPage == MasterDetail.Master)
                        MasterDetail.IsPresented = false;
                    else
                        ((MvxFormsPagePresenter)Mvx.Resolve<IMvxViewPresenter>()).Back();
                    break;
                case "push":
                    // Everything after "push " (five characters) is parsed as one JSON object.
                    new CrossPushNotificationListener().OnMessage(JObject.Parse(line.Substring(5)), DeviceType.Android);
                    break;
                default:
                    Console.WriteLine($"[error] unknown command {parts[0]}");
                    break;
            }
        }

        Element Item(string number) => _items[int.Parse(number) - 1];

        /// <summary>
        /// Waits until the page stops changing for a moment, then draws it.
        /// </summary>
        public string Settle()
        {
            var drawn = Draw();
            // Four equal drawings in a row, about 600 ms, count as settled; after at most 200
            // rounds, about 30 s, the last drawing is returned as it stands.
            for (int i = 0, unchanged = 0; i < 200 && unchanged < 4; i++)
            {
                Thread.Sleep(150);
                var again = Draw();
                // Any change, busy marker or active HTTP request resets the count of unchanged
                // drawings to zero.
                unchanged = again == drawn && !again.Contains(Busy) && Interlocked.Read(ref _requests) == 0 ? unchanged + 1 : 0;
                drawn = again;
            }
            return drawn;
        }

        public string Draw()
        {
            lock (HeadlessForms.MainThread)
                return DrawPage();
        }

        string DrawPage()
        {
            var page = TopPage;
            // Appearing and disappearing are sent only when a different page comes to the top, not
            // on every drawing.
            if (page != _shown)
            {
                _shown?.SendDisappearing();
                _shown = page;
                page?.SendAppearing();
            }

            _items.Clear();
            var text = new StringBuilder();
            text.AppendLine($"== {page?.GetType().Name}: {page?.Title}");
            if (UserDialogs.Instance is ConsoleUserDialogs dialogs && dialogs.IsLoading)
                text.AppendLine(Busy);
            if (page != null)
            {
                Walk(page, text);
                // Layout at the scaled screen size runs after the walk, which has marked each
                // drawn element as platform enabled.
                page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            }
            // The menu entry is listed only on the current detail page while the menu is closed.
            if (MasterDetail != null && !MasterDetail.IsPresented && page == TopDetail)
            {
                _items.Add(MasterDetail);
                text.AppendLine($"{_items.Count,2}. [menu] navigation bar");
            }
            return text.ToString();
        }

        /// <summary>
        /// Looked up once; Walk sets this property by reflection on each element it draws.
        /// </summary>
        static readonly System.Reflection.PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);

        void Walk(Element element, StringBuilder text)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            // Each element drawn has a renderer, which lets Forms lay it out.
            if (element is VisualElement rendered && !rendered.IsPlatformEnabled)
                PlatformEnabled.SetValue(rendered, true);

            string line = null;
            switch (element)
            {
                // A view with a tap recognizer becomes one numbered entry showing its labels and
                // image names, and its children are not walked further.
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    var texts = new List<string>();
                    Collect(view, texts);
                    _items.Add(view);
                    text.AppendLine($"{_items.Count,2}. [tap] {string.Join(" | ", texts)}");
                    return;
                case Label label when !string.IsNullOrEmpty(label.Text):
                    line = label.Text;
                    break;
                case Entry entry:
                    // A non-empty password shows as four stars; the placeholder follows in
                    // parentheses.
                    line = $"[entry] {(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "****" : entry.Text)} ({entry.Placeholder})";
                    break;
                case SearchBar searchBar:
                    line = $"[search] {searchBar.Text} ({searchBar.Placeholder})";
                    break;
                case Button button:
                    line = $"[button{(button.IsEnabled ? "" : ", disabled")}] {button.Text ?? (button.ImageSource as FileImageSource)?.File}";
                    break;
                case Switch toggle:
                    line = $"[switch] {(toggle.IsToggled ? "on" : "off")}";
                    break;
                case Picker picker:
                    line = $"[picker] {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "-")}: {string.Join(" | ", Enumerable.Range(0, picker.Items.Count).Select(i => picker.Items[i]))}";
                    break;
                // Web content is reduced to plain text and gets no number, so a command cannot
                // target it.
                case WebView web when web.Source is HtmlWebViewSource html:
                    text.AppendLine($"    [web] {PlainText(html.Html)}");
                    break;
                case NonScrollableWebView body:
                    text.AppendLine($"    [web] {PlainText(body.WebviewSource)}");
                    break;
                case ActivityIndicator busy when busy.IsRunning:
                    text.AppendLine(Busy);
                    break;
                // A list is one numbered entry; its rows are printed with the 0-based indexes that
                // pick uses and are not walked as children.
                case ListView listView:
                    _items.Add(listView);
                    text.AppendLine($"{_items.Count,2}. [list]");
                    var cells = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
                    for (var i = 0; i < cells.Count; i++)
                        text.AppendLine($"      {i}: {CellText(cells[i])}");
                    return;
                case CarouselView carousel:
                    // Only the item at Position is built, from a fresh copy of the template, to
                    // list its images; a carousel without a template shows none.
                    var shown = carousel.ItemTemplate?.CreateContent() as View;
                    if (shown != null)
                        shown.BindingContext = carousel.ItemsSource?.Cast<object>().ElementAtOrDefault(carousel.Position);
                    var images = new List<string>();
                    Collect(shown, images);
                    _items.Add(carousel);
                    text.AppendLine($"{_items.Count,2}. [carousel] {string.Join(" | ", images).Trim('[', ']')}");
                    return;
            }

            if (line != null)
            {
                // Labels print indented and without a number, while other controls with text
                // become numbered targets.
                if (element is Label)
                    text.AppendLine($"    {line}");
                else
                {
                    _items.Add(element);
                    text.AppendLine($"{_items.Count,2}. {line}");
                }
            }

            // Pages other than content pages stop here, so master-detail and navigation pages are
            // reached only through TopPage.
            if (element is Page && !(element is ContentPage))
                return;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, text);
        }

        /// <summary>
        /// Tags become spaces and runs of whitespace collapse; for example,
        /// "&lt;p&gt;Hi&lt;br/&gt;there&lt;/p&gt;" gives "Hi there".
        /// </summary>
        static string PlainText(string html)
            => System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(html ?? "", "<[^>]*>", " "), "\\s+", " ").Trim();

        static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell:
                    // Text and detail are joined with a dash when both are set, and an image cell
                    // adds its file name.
                    return string.Join(" - ", new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t)))
                           + (cell is ImageCell imageCell && imageCell.ImageSource is FileImageSource file ? $" [{file.File}]" : "");
                case ViewCell viewCell:
                    var texts = new List<string>();
                    Collect(viewCell.View, texts);
                    return string.Join(" | ", texts);
                default:
                    return cell?.BindingContext?.ToString();
            }
        }

        static void Collect(Element element, List<string> texts)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
                return;
            if (element is Label label && !string.IsNullOrEmpty(label.Text))
                texts.Add(label.Text);
            // File images print as their file name and URI images as their URI, both in square
            // brackets.
            if (element is Image image && image.Source is FileImageSource file)
                texts.Add($"[{file.File}]");
            if (element is Image picture && picture.Source is UriImageSource uri)
                texts.Add($"[{uri.Uri}]");
            foreach (var child in ((IElementController)element).LogicalChildren)
                Collect(child, texts);
        }
    }
}
