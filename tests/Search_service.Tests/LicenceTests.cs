/*
 * Checks the licence page that opens over the main page until the licence is accepted. Each test
 * reuses one storage across sessions, so acceptance, or the lack of it, carries over to the next
 * start.
 */
using Search_service.Resources;
using Xunit;
using static Search_service.Tests.Phones;

namespace Search_service.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void First_start_asks_for_the_licence_and_accepting_returns_to_main_page()
        {
            string storage = NewStorage();
            string[] steps = Run(storage, null, "show", "tap ButtonAccept", "show", "back");

            Assert.Contains("page: /MainPage.xaml\npage: /LicensePage.xaml", steps[0]);
            Assert.Contains("ButtonAccept " + Quote(AppResources.AcceptLicense), steps[1]);
            Assert.Contains("page: /MainPage.xaml", steps[2]);
            Assert.Contains("text_provider \"google\"", steps[3]);
            Assert.Contains("app closed", steps[4]);
            // A later session on the same storage starts without the licence page, so the
            // acceptance was saved.
            Assert.DoesNotContain("LicensePage", Run(storage, null)[0]);
        }

        [Fact]
        public void Back_before_accepting_or_rejecting_from_about_closes_the_app_and_asks_again()
        {
            string storage = NewStorage();
            Assert.Contains("app closed", Run(storage, null, "back")[1]);
            // Leaving with back before accepting saved nothing, so this start shows the licence
            // page again and is accepted here.
            Assert.Contains("LicensePage", Run(storage, null, "tap ButtonAccept")[0]);

            // Although the licence was accepted, the about page's Button_Click turns the licence
            // button into a reject button (steps[3]); tapping it closes the app and the next start
            // asks again.
            string[] steps = Run(storage, null, "appbar about", "tap Button_Click", "show", "tap ButtonAccept");
            Assert.Contains("ButtonAccept " + Quote(AppResources.RejectLicense), steps[3]);
            Assert.Contains("app closed", steps[4]);
            Assert.Contains("LicensePage", Run(storage, null)[0]);
        }
    }
}
