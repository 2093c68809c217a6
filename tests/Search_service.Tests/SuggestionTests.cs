/*
 * Checks the suggestion list under the search box against a local SuggestServer, reached by
 * pointing HttpClient's default proxy at it. It also checks that the settings switch hides the
 * list.
 */
using System.Net;
using System.Net.Http;
using Xunit;
using static Search_service.Tests.Phones;

namespace Search_service.Tests
{
    public class SuggestionTests
    {
        [Fact]
        public void Typing_lists_the_servers_phrases_and_picking_one_keeps_the_keyword()
        {
            IWebProxy proxy = HttpClient.DefaultProxy;
            // Port 0 is passed, and the port actually used is read back from server.Port for the
            // proxy address.
            using (var server = new SuggestServer.Server(0))
            {
                try
                {
                    // The default proxy applies to the whole process, so the old value is kept and
                    // restored in finally.
                    HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
                    string[] steps = Accepted(NewStorage(), "type search_box ca", "show", "item LongList_suggest 0", "show",
                        "type search_box w ко", "show", "item LongList_suggest 0", "show", "type search_box ", "show");

                    Assert.Contains("LongList_suggest\n    0: \"cats\"\n    1: \"cat food\"", steps[2]);
                    Assert.Contains("search_box \"cats\"", steps[4]);
                    Assert.Contains("LongList_suggest\n    0: \"кошки\"", steps[6]);
                    Assert.Contains("search_box \"w кошки\"", steps[8]);
                    Assert.Contains("LongList_suggest collapsed", steps[10]);

                    // With Checkbox_suggestions off, typing the same prefix leaves the list
                    // collapsed.
                    string[] off = Run(NewStorage(), settings => { settings.isAccepted = true; settings.Checkbox_suggestions = false; }, "type search_box ca", "show");
                    Assert.Contains("LongList_suggest collapsed", off[2]);
                }
                finally
                {
                    HttpClient.DefaultProxy = proxy;
                }
            }
        }
    }
}
