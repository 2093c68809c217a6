/*
 * Drives the app through scripted phone sessions and checks the text each step prints, covering
 * the about page, the rating question, the ad-removal add-on and the notice about an outdated
 * provider list. Each test gets a fresh storage folder from NewStorage and reuses it across
 * several Run or Accepted calls, so a later session sees what an earlier one saved. Run's setup
 * callback edits the stored AppSettings before the session starts. In each result array, index 0
 * holds the output of the start and index i the output of the i-th action.
 */
using System;
using Search_service.Resources;
using Windows.ApplicationModel.Store;
using Xunit;
using static Search_service.Tests.Phones;

namespace Search_service.Tests
{
    public class AboutTests
    {
        /// <summary>
        /// The action strings are built from the resource text, so each step names its app bar item
        /// by the label the resources give it.
        /// </summary>
        static readonly string About = "appbar " + AppResources.MainPageAppBarItemAbout;
        static readonly string Settings = "appbar " + AppResources.MainPageAppBarItemSets;
        static readonly string Buy = AppResources.MainPageAppBarBuy;

        [Fact]
        public void About_shows_the_version_and_feedback_opens_the_review_page_for_good()
        {
            string storage = NewStorage();
            // Step 3 sends feedback and step 4 taps buy; the final "show" after "back" checks that
            // the unpaid offer left the banner in place.
            string[] steps = Accepted(storage, About, "show", "tap Btn_send_feedback", "tap Button_buy", "back", "show");

            Assert.Contains("label_ver " + Quote(AppResources.Version + "1.0.0.0"), steps[2]);
            Assert.Contains("review page opened", steps[3]);
            Assert.Contains("store: offer of NoAds, left unpaid", steps[4]);
            Assert.Contains("AdView banner", steps[6]);
            // A later session on this storage, with NumberOfRuns set to 20, still gets no rating
            // question because feedback was already sent here.
            Assert.DoesNotContain(AppResources.MsgRate, string.Concat(Run(storage, settings => settings.NumberOfRuns = 20, About)));
        }

        [Fact]
        public void Rating_question_from_the_tenth_start_stops_after_ok_and_counts_again_after_cancel()
        {
            string storage = NewStorage();
            // NumberOfRuns 9 makes this start the tenth, so the About step (steps[1]) asks the
            // question and cancel must not open the review page; the second About in the same
            // session (steps[4]) is not asked again.
            string[] steps = Run(storage, settings => { settings.isAccepted = true; settings.NumberOfRuns = 9; }, About, "cancel", "back", About);
            Assert.Contains(AppResources.MsgRate, steps[1]);
            Assert.DoesNotContain("review page", steps[2]);
            Assert.DoesNotContain(AppResources.MsgRate, steps[4]);

            // On the same storage with the counter back at 9, the question comes with the Settings
            // step, ok opens the review page, and the later About step in that session gets no
            // question.
            steps = Run(storage, settings => settings.NumberOfRuns = 9, Settings, "ok", "back", About);
            Assert.Contains(AppResources.MsgRate, steps[1]);
            Assert.Contains("review page opened", steps[2]);
            Assert.DoesNotContain(AppResources.MsgRate, steps[4]);
        }

        [Fact]
        public void Unpaid_add_on_keeps_the_banner_and_the_buy_item_after_buying()
        {
            string storage = NewStorage();
            // The store reports the offer left unpaid, so no thanks message follows the buy step.
            string[] steps = Accepted(storage, "show", "appbar " + Buy, "back");
            Assert.Contains("AdView banner", steps[1]);
            Assert.Contains("store: offer of NoAds, left unpaid", steps[2]);
            Assert.DoesNotContain(AppResources.Thanks, steps[2]);

            // A second session on the same storage must still show the banner, and the buy label
            // set between pipes must stay in the app bar output of steps[1].
            steps = Run(storage, null, "show", Settings, "show");
            Assert.Contains("AdView banner", steps[1]);
            Assert.Contains("| " + Buy + " |", steps[1]);
            Assert.Contains("AdView", steps[3]);
        }

        [Fact]
        public void Paid_add_on_has_no_banner_and_no_buy_item_from_the_second_start()
        {
            // The paid flag is on for this test only; the finally block turns it off so other
            // tests see an unpaid add-on.
            CurrentApp.SetPaid(true);
            try
            {
                string storage = NewStorage();
                // The first session only accepts and leaves, because the banner and buy item are
                // checked from the second start on.
                Accepted(storage, "back");
                string[] steps = Run(storage, null, "show", Settings, "show");

                Assert.DoesNotContain("AdView", steps[1] + steps[3]);
                Assert.DoesNotContain(Buy, steps[1]);
            }
            finally
            {
                CurrentApp.SetPaid(false);
            }
        }

        [Fact]
        public void Old_provider_list_vibrates_and_offers_the_reset_on_main_page_and_settings()
        {
            string storage = NewStorage();
            string[] steps = Run(storage, settings =>
            {
                settings.isAccepted = true;
                // Replacing the entry at index 8 and saving makes the stored provider list differ
                // from the built-in one, which is what brings up the update notice.
                settings.ListProviders[8] = new AppSettings.SearchProvider("Yahoo", "http://search.yahoo.com/search?p={0}", "ya", new Uri("/images/providers/yahoo.png", UriKind.Relative), false);
                settings.SaveSettings();
            }, "cancel", Settings, "ok", "ok");

            // The notice, with a 0.3 s vibration, appears both at start (steps[0]) and on the
            // Settings page (steps[2]); the second ok, at step 4, closes the app.
            Assert.Contains("vibrate: 0.3 s\nmessage box: " + AppResources.NewProvMessageBoxCap + ": " + AppResources.UpdateNotice, steps[0]);
            Assert.Contains("vibrate: 0.3 s\nmessage box: " + AppResources.NewProvMessageBoxCap + ": " + AppResources.UpdateNotice, steps[2]);
            Assert.Contains("app closed", steps[4]);

            // The next start asks for the licence again, so ButtonAccept is tapped first; index 8
            // then holds the built-in entry and no notice appears in any step.
            steps = Run(storage, null, "tap ButtonAccept", Settings, "show");
            Assert.Contains("8: source /images/providers/imdb.png \"IMDb\"", steps[3]);
            Assert.DoesNotContain(AppResources.UpdateNotice, string.Concat(steps));
        }

        [Fact]
        public void Rate_button_opens_the_review_page()
        {
            Assert.Contains("review page opened", Accepted(NewStorage(), "appbar " + AppResources.MainPageAppBarRate)[1]);
        }
    }
}
