/*
 * Backs the About page: it shows the app version read from the package manifest, opens the store
 * review screen, runs an in-app purchase flow and links to the license page. Every handler works
 * through one AppSettings instance, whose values live in the app-wide isolated storage settings.
 * The flags written here (isRated, isJimmyNeed, NumberOfRuns) are therefore the same ones other
 * parts of the app read. When the page loads, RunReview may ask for a rating, and the buy button
 * starts the async store check in CheckIsBought.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Windows.ApplicationModel.Store;
// для получения доступа к значениям ресурсов приложения
using Search_service.Resources;
using System.Xml.Linq;

namespace Search_service
{
    public partial class AboutPage : PhoneApplicationPage
    {
        /// <summary>
        /// A new AppSettings for each page, but its storage is
        /// IsolatedStorageSettings.ApplicationSettings, so no value set here is private to this
        /// page.
        /// </summary>
        AppSettings sets = new AppSettings();

        public AboutPage()
        {
            InitializeComponent();
        }

        // загружать данных для локализации при создании страниц
        private void label_ver_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads the manifest from the app package; the Version attribute of its App element is
            // appended to the localized version prefix.
            var app_xml_settings = XDocument.Load("WMAppManifest.xml");
            var app_manifest = app_xml_settings.Root.Element("App").Attribute("Version");

            label_ver.Text = AppResources.Version + app_manifest.Value;
        }

        private void Btn_send_feedback_Click(object sender, RoutedEventArgs e)
        {
            var marketplaceReviewTask = new MarketplaceReviewTask();
            marketplaceReviewTask.Show();

            // Set as soon as the review screen opens, whether or not a rating is actually left, so
            // RunReview will not ask again.
            sets.isRated = true;
        }

        // проверить список к каким функциям Jimmy есть доступ
        private async void CheckIsBought()
        {
            // получить список доступных функций по этому аккаунту
            Windows.ApplicationModel.Store.ListingInformation listing = await Windows.ApplicationModel.Store.CurrentApp.LoadListingInformationAsync();

            string pKey=null;
            string pid = string.Empty;

            // After the loop, pid holds the ProductId of the last listing whose license is
            // inactive, and isJimmyNeed reflects only the last key visited; with no listings pid
            // stays empty.
            foreach (string ikey in listing.ProductListings.Keys)
            {
                pKey = ikey;
                // узнать id заказанного дополнения
                if (!CurrentApp.LicenseInformation.ProductLicenses[pKey].IsActive)
                {
                    pid = listing.ProductListings[pKey].ProductId;
                    sets.isJimmyNeed = true;    // неоплачено
                }
                else
                    sets.isJimmyNeed = false;   // оплачено
            }

            // можно купить - показать вопрос
            try
            {
                // An empty pid means no listed product was found unlicensed, so no purchase is
                // offered.
                if (pid != string.Empty)
                {
                    string receipt = await CurrentApp.RequestProductPurchaseAsync(pid, false);

                    // The license is checked again after the store dialog returns, because the
                    // call can finish without a purchase; only an active license is reported as
                    // fulfilled and thanked.
                    if (CurrentApp.LicenseInformation.ProductLicenses[pid].IsActive)
                    {
                        CurrentApp.ReportProductFulfillment(pid);
                        MessageBox.Show(AppResources.Thanks, string.Empty, MessageBoxButton.OK);
                        sets.isJimmyNeed = false;   // оплачено
                    }
                    else
                        sets.isJimmyNeed = true;    // неоплачено
                }
                else
                    sets.isJimmyNeed = false;
            }
            catch (Exception error)
            {
                // Any exception from the purchase request or the license lookup leaves the product
                // marked unpaid.
                sets.isJimmyNeed = true;    // неоплачено
            }
        }

        // открыть окно покупки в Маркете
        private void Button_buy_Click(object sender, RoutedEventArgs e)
        {
            CheckIsBought();
        }

        private void RunReview()
        {
            // Prompts only from the tenth counted run onward and only until rated: with
            // NumberOfRuns at 9 it returns, at 10 it asks.
            if (sets.NumberOfRuns < 10 || sets.isRated)
                return;

            MessageBoxResult question_result = MessageBox.Show(AppResources.MsgRate, "", MessageBoxButton.OKCancel);
            if (question_result == MessageBoxResult.OK)
            {
                var marketplaceReviewTask = new MarketplaceReviewTask();
                marketplaceReviewTask.Show();

                sets.isRated = true;
            }
            else
            {
                // Declining resets the count, so the question comes back only after NumberOfRuns
                // reaches 10 again.
                sets.NumberOfRuns = 0;
            }
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            RunReview();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/LicensePage.xaml", UriKind.Relative));
        }
    }
}
