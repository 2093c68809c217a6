/*
 * Checks searching from the main page. Enter and the app bar search build the provider's address
 * from the typed text, and a leading keyword picks another provider. The result page decides which
 * links stay inside it, and the history page lists, reopens and clears past searches. Most tests
 * start from Accepted with fresh storage; the history test reuses storage across sessions to check
 * that searches persist.
 */
using System.Linq;
using Search_service.Resources;
using Xunit;
using static Search_service.Tests.Phones;

namespace Search_service.Tests
{
    public class SearchTests
    {
        [Fact]
        public void Enter_searches_the_default_provider_with_plus_escaped()
        {
            string[] steps = Accepted(NewStorage(), "type search_box c++ cats", "key search_box Enter", "show", "back", "type search_box a&b #c", "key search_box Enter", "show");

            Assert.Contains("page: /SearchResultPage.xaml", steps[2]);
            // The query is percent-escaped, so "+" becomes %2B and the space %20; the second
            // search checks "&" and "#" the same way.
            Assert.Contains("WebBrowser_Search address https://www.google.com/search?q=c%2B%2B%20cats", steps[3]);
            Assert.Contains("WebBrowser_Search address https://www.google.com/search?q=a%26b%20%23c", steps[7]);
        }

        [Fact]
        public void Blank_text_opens_nothing()
        {
            string[] steps = Accepted(NewStorage(), "type search_box   ", "key search_box Enter", "appbar " + AppResources.MainPageAppBarSearch);

            // Three spaces count as blank; Skip(1) drops the start output, and neither Enter nor
            // the app bar search prints a page change after that.
            Assert.DoesNotContain("page:", string.Concat(steps.Skip(1)));
        }

        [Fact]
        public void Keyword_picks_its_provider_and_is_dropped_from_the_query()
        {
            // "w" is a known keyword, so it switches the provider and leaves only "cats" in the
            // query; "zz" is not, so google stays and the whole text is searched, keyword
            // included.
            string[] steps = Accepted(NewStorage(), "type search_box w cats", "show", "appbar " + AppResources.MainPageAppBarSearch, "show",
                "back", "type search_box zz cats", "show", "key search_box Enter", "show");

            Assert.Contains("Image_fav source /images/providers/wikipedia.png", steps[2]);
            Assert.Contains("text_provider \"wikipedia\"", steps[2]);
            Assert.Contains("address https://en.wikipedia.org/w/index.php?search=cats", steps[4]);
            Assert.Contains("text_provider \"google\"", steps[7]);
            Assert.Contains("address https://www.google.com/search?q=zz%20cats", steps[9]);
        }

        [Fact]
        public void Result_page_keeps_same_site_links_and_opens_others_in_the_system_browser()
        {
            string[] steps = Accepted(NewStorage(), "type search_box cats", "key search_box Enter",
                "link https://www.google.com/search?q=dogs", "link https://example.org/", "show",
                "appbar " + AppResources.SearchResAppBarCopy, "appbar " + AppResources.SearchResAppBarOpen,
                "back", "show", "appbar " + AppResources.ReturnToMain);

            // The same-site link at step 3 stays in the page browser and shows the loading
            // progress, while the link to another site at step 4 goes to the system browser.
            Assert.Contains("progress: " + AppResources.Loading, steps[3]);
            Assert.DoesNotContain("system browser", steps[3]);
            Assert.Contains("system browser: https://example.org/", steps[4]);
            Assert.Contains("address https://www.google.com/search?q=dogs", steps[5]);
            Assert.Contains("clipboard: https://www.google.com/search?q=dogs", steps[6]);
            Assert.Contains("system browser: https://www.google.com/search?q=dogs", steps[7]);
            // Back from the page browser stays on the result page without a page change and
            // returns to the first result, as steps[9] shows.
            Assert.DoesNotContain("page:", steps[8]);
            Assert.Contains("address https://www.google.com/search?q=cats", steps[9]);
            Assert.Contains("page: /MainPage.xaml", steps[10]);
        }

        [Fact]
        public void History_lists_searches_newest_first_across_restarts_and_opens_them()
        {
            string storage = NewStorage();
            // The second search uses the "w" keyword, and the final back closes the app, so the
            // next Run is a new start that reads the saved history.
            Accepted(storage, "type search_box cats", "key search_box Enter", "back", "type search_box w dogs", "key search_box Enter", "back", "back");
            string[] steps = Run(storage, null, "appbar " + AppResources.MainPageAppBarHistory, "show", "item LongList_History 1", "show");

            // Newest first puts dogs at 0 and cats at 1, and item 1 reopens cats's stored address.
            Assert.Contains("0: \"dogs\" \"https://en.wikipedia.org/w/index.php?search=dogs\"\n    1: \"cats\" \"https://www.google.com/search?q=cats\"", steps[2]);
            Assert.Contains("address https://www.google.com/search?q=cats", steps[4]);

            // With a user template that has a second parameter, the "&lang=en" part survives both
            // the search and the reopening from history.
            string[] two = Run(NewStorage(), SettingsTests.WithMine, "type search_box mi cats", "key search_box Enter", "show", "back", "appbar " + AppResources.MainPageAppBarHistory,
                "item LongList_History 0", "show");
            Assert.Contains("address http://example.com/?q=cats&lang=en", two[3]);
            Assert.Contains("address http://example.com/?q=cats&lang=en", two[7]);
        }

        [Fact]
        public void Clearing_history_removes_the_selected_items_only_or_all_after_the_question()
        {
            string clear = "appbar " + AppResources.HistoryPageAppBarClear;
            // Searches a, b and c list as c, b, a, so selecting items 0 and 2 marks c and a and
            // leaves only b.
            string[] steps = Accepted(NewStorage(), "type search_box a", "key search_box Enter", "back", "type search_box b", "key search_box Enter", "back",
                "type search_box c", "key search_box Enter", "back", "appbar " + AppResources.MainPageAppBarHistory,
                "select LongList_History 0", "select LongList_History 2", clear, "show", clear, "cancel", "show", clear, "ok", "show");

            // Clearing with a selection removes just those items without a question. Clearing with
            // none asks HistoryConfirmText (step 15), cancel keeps b (step 17), and ok empties the
            // list, so only the app bar follows its name in steps[20].
            Assert.Contains("LongList_History\n    0: \"b\"", steps[14]);
            Assert.DoesNotContain("1:", steps[14]);
            Assert.Contains(AppResources.HistoryConfirmText, steps[15]);
            Assert.Contains("0: \"b\"", steps[17]);
            Assert.EndsWith("LongList_History\n  app bar: " + AppResources.HistoryPageAppBarClear + "\n", steps[20]);
        }
    }
}
