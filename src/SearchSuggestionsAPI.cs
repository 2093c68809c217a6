/*
 * Fetches autocomplete suggestions for a query over HTTP from the server address in the app
 * resources, converts the response bytes to UTF-8 and parses the returned XML into a list of
 * phrase objects. Each call creates and disposes its own HTTP client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text;
namespace Search_service
{
    public class SearchSuggestionsAPI
    {
        private const string _suggestSearchUrlEn = @"http://www.google.com/complete/search?output=toolbar&q={0}&hl=en";
        private const string _suggestSearchUrlRu = @"http://www.google.com/complete/search?output=toolbar&q={0}&hl=ru";

        public async Task<List<GoogleSuggestion>> GetSearchSuggestions(string query, string lang)
        {
            // A query such as three spaces is rejected before any request is made.
            if (string.IsNullOrWhiteSpace(query))
                throw new ArgumentException(@"Argument cannot be null or empty!", "query");

            string xml = string.Empty;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    byte[] buf;
                    // The query is escaped into the {0} slot of the SuggestionServer resource string.
                    buf = await client.GetByteArrayAsync(string.Format(Resources.AppResources.SuggestionServer, Uri.EscapeDataString(query)));

                    // Bytes without the UTF-8 byte order mark EF BB BF, including responses
                    // shorter than three bytes, are treated as Windows-1251 and re-encoded to
                    // UTF-8, so the decode below reads Cyrillic text correctly.
                    if (buf.Length < 3 || buf[0] != 0xef || buf[1] != 0xbb || buf[2] != 0xbf)
                    {
                        buf = Encoding.Convert(new MSPToolkit.Encodings.Windows1251Encoding(), Encoding.UTF8, buf);
                    }

                    xml = Encoding.UTF8.GetString(buf, 0, buf.Length);
                }
            }
            catch (Exception)
            {
                throw;
            }

            XDocument document = XDocument.Parse(xml);
            IEnumerable<GoogleSuggestion> suggestions = from suggestion in document.Descendants("CompleteSuggestion")
                                                        select new GoogleSuggestion
            {
                // For <CompleteSuggestion><suggestion data="weather"/></CompleteSuggestion> this
                // yields Phrase "weather".
                Phrase = suggestion.Element("suggestion").Attribute("data").Value,
            };

            // ToList runs the deferred query here, and a response without CompleteSuggestion
            // elements gives an empty list.
            return suggestions.ToList();
        }
    }
}
