/*
 * Checks the barcode scanner page by feeding it QR pictures made on the fly. The tests then follow
 * the scanned text to the clipboard, to the main page's search box, or to the system browser.
 */
using System.IO;
using System.Linq;
using System.Text;
using Search_service.Resources;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using static Search_service.Tests.Phones;

namespace Search_service.Tests
{
    public class ScannerTests
    {
        /// <summary>
        /// A QR code of the text as a binary PGM picture, made with ZXing.Net's own writer.
        /// </summary>
        static string Picture(string text)
        {
            // Gives a 300 by 300 matrix; pixel i sits at column i % Width and row i / Width, so
            // with Width 300, pixel 301 is column 1 of row 1, and dark modules become 0 and light
            // ones 255.
            BitMatrix code = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, 300, 300);
            byte[] pixels = Enumerable.Range(0, code.Width * code.Height).Select(i => code[i % code.Width, i / code.Width] ? (byte)0 : (byte)255).ToArray();
            string file = Path.Combine(NewStorage(), "code.pgm");
            // The P5 header gives width, height and maximum grey 255, followed directly by one
            // byte per pixel in row order.
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes("P5\n" + code.Width + " " + code.Height + "\n255\n").Concat(pixels).ToArray());
            return file;
        }

        [Fact]
        public void Scanned_text_shows_with_a_vibration_and_opens_main_page_or_the_system_browser()
        {
            // The shutter at step 1 fires with no picture loaded, which yields empty text and no
            // vibration; once camera loads a picture, the next shutter scans it.
            string[] steps = Accepted(NewStorage(), "appbar " + AppResources.BarcodeAppBtn, "shutter", "show", "camera " + Picture("hello world"), "shutter", "show",
                "menu TextBlock_Result copy", "tap TextBlock_Result", "show", "back", "camera " + Picture("https://example.com/"), "shutter", "show", "tap TextBlock_Result", "back");

            Assert.DoesNotContain("vibrate", steps[1] + steps[2]);
            Assert.Contains("TextBlock_Result \"\"", steps[3]);
            Assert.Contains("vibrate: 0.3 s", steps[5]);
            Assert.Contains("TextBlock_Result \"hello world\"", steps[6]);
            Assert.Contains("clipboard: hello world", steps[7]);
            Assert.Contains("search_box \"hello world\"", steps[9]);
            // Exactly one vibration in step 12: splitting on "vibrate" and skipping the first
            // piece leaves a single piece.
            Assert.Single(steps[12].Split("vibrate").Skip(1));
            Assert.Contains("TextBlock_Result \"https://example.com/\"", steps[13]);
            Assert.Contains("system browser: https://example.com/", steps[14]);
            Assert.Contains("page: /MainPage.xaml", steps[15]);
        }
    }
}
