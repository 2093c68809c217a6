/*
 * Shows search results in an embedded WebBrowser. The target address arrives as the "Query"
 * navigation parameter and is loaded once. Navigating compares each address the browser is about
 * to open with that query: matching ones stay in the page with a tray progress indicator, and the
 * others are cancelled and opened in the phone's browser. JustExt records which of the two paths
 * the last navigation took, so NavigationFailed can tell an external hand-off, answered by
 * reloading currentUri, from a real load failure, answered by a message and going back. The back
 * key walks the embedded browser's history before leaving the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Controls.Primitives;

namespace Search_service
{
    public partial class SearchResultPage : PhoneApplicationPage
    {
        /// <summary>
        /// Address of the results page; it stays null until Loaded reads it from the navigation
        /// parameters.
        /// </summary>
        private string Query;
        private bool JustExt = false;
        /// <summary>
        /// Last address the embedded browser reached, used to recover after an external hand-off.
        /// </summary>
        private Uri currentUri;
        AppSettings appSets = new AppSettings();

        // Constructor
        public SearchResultPage()
		{
			InitializeComponent();

            SystemTray.SetIsVisible(this, true);
            BuildLocalizedApplicationBar();

            ClearPrivacyData();
		}

        /// <summary>
        /// Wipes cookies and cache only when isClearPrivacyData is set, and clears the flag right
        /// away so later pages don't repeat the wipe.
        /// </summary>
        private void ClearPrivacyData()
        {
            if (appSets.isClearPrivacyData)
            {
                WebBrowser_Search.ClearCookiesAsync();
                WebBrowser_Search.ClearInternetCacheAsync();
                appSets.isClearPrivacyData = false;
            }
        }

        /// <summary>
        /// Loaded comes again each time the page is shown again; the query is loaded only the
        /// first time, so the page keeps where the user went in it.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Query == null && NavigationContext.QueryString.ContainsKey("Query"))
            {
                this.Query = NavigationContext.QueryString["Query"].ToString();
                // A literal "+" in the query would be read as a space by the server, so it is
                // percent-encoded first.
                this.Query = this.Query.Replace("+", "%2B");
                UriBuilder uri = new UriBuilder(this.Query);
                WebBrowser_Search.Navigate(uri.Uri);
            }
        }

        private bool CompareUri(Uri uri1, Uri uri2)
        {
            // Any one match is enough. A link on the query's host stays in the page, for example
            // the next results page, while a link to another host with another path goes out.
            if (uri2.PathAndQuery == uri1.PathAndQuery || uri2.LocalPath == uri1.LocalPath || uri2.Host == uri1.Host)
                return true;
            else return false;
         }

        private void WebBrowser_Search_Navigating(object sender, Microsoft.Phone.Controls.NavigatingEventArgs e)
        {
            try
            {
                // new Uri throws if Query is null or not absolute, and the catch then lets the
                // navigation go ahead uncancelled.
                if (CompareUri(e.Uri, new Uri(this.Query)))
                {
                    ProgressIndicator progress = new Microsoft.Phone.Shell.ProgressIndicator();
                    progress.IsIndeterminate = true;
                    progress.IsVisible = true;
                    progress.Text = Search_service.Resources.AppResources.Loading;
                    SystemTray.SetProgressIndicator(this, progress);

                    JustExt = false;
                }
                else
                {
                    // Cancelling keeps the results page in view while the link opens outside the
                    // app.
                    e.Cancel = true;
                    JustExt = true;
                    Microsoft.Phone.Tasks.WebBrowserTask webBrowserTask = new Microsoft.Phone.Tasks.WebBrowserTask();
                    webBrowserTask.Uri = e.Uri;
                    webBrowserTask.Show();
                }
            }
            catch
            {
            }
        }

        private void WebBrowser_Search_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            try
            {
                e.Handled = false;
                if (!JustExt)
                {
                    // After a real load failure, the message is shown and the page then returns to
                    // the previous one.
                    if (MessageBox.Show(Search_service.Resources.AppResources.ResultMessageBoxText, Search_service.Resources.AppResources.ResultMessageBoxCap, MessageBoxButton.OK) == MessageBoxResult.OK)
                        NavigationService.GoBack();
                }
                else
                    WebBrowser_Search.Navigate(currentUri);
            }
            catch
            {
            }

        }

        private void WebBrowser_Search_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // Loading is done, so the progress indicator set in Navigating is removed.
            SystemTray.SetProgressIndicator(this, null);
            WebBrowser_Search.SaveToString();
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The default back action is always cancelled. The page then uses the browser's
            // history first, then the app's page stack, and finally MainPage when there is no
            // earlier page.
            e.Cancel = true;
                if (WebBrowser_Search.CanGoBack)
                    WebBrowser_Search.GoBack();
                else
                    if (NavigationService.CanGoBack)
                        NavigationService.GoBack();
                    else
                        NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
        private void BuildLocalizedApplicationBar()
        {
            // сами кнопочки
            ApplicationBar = new ApplicationBar();
            ApplicationBar.Mode = ApplicationBarMode.Minimized;
            ApplicationBar.Opacity = 1;
            ApplicationBar.IsMenuEnabled = true;
            ApplicationBar.IsVisible = true;

            ApplicationBarIconButton page1AppBarButton0 = new ApplicationBarIconButton(new Uri("/Toolkit.Content/appbar.browser.ie.png", UriKind.Relative));
            page1AppBarButton0.Text = Search_service.Resources.AppResources.SearchResAppBarOpen;

            ApplicationBarIconButton page1AppBarButton1 = new ApplicationBarIconButton(new Uri("Toolkit.Content/appbar.layout.expand.left.png", UriKind.Relative));
            page1AppBarButton1.Text = Search_service.Resources.AppResources.ReturnToMain;

            ApplicationBarMenuItem copyLinkItem = new ApplicationBarMenuItem();
            copyLinkItem.Text = Search_service.Resources.AppResources.SearchResAppBarCopy;

            //добавим в окно эти кнопочки
            ApplicationBar.Buttons.Add(page1AppBarButton1);
            // Added after the return button, so it appears to its right.
            ApplicationBar.Buttons.Add(page1AppBarButton0);
            ApplicationBar.MenuItems.Add(copyLinkItem);

            //подпишемся на события кликов
            page1AppBarButton1.Click += new EventHandler(IconBtn_Back_Click);
            page1AppBarButton0.Click += new EventHandler(IconBtn_Open_Click);
            copyLinkItem.Click += new EventHandler(CopyLinkItem_Click);

        }

        private void IconBtn_Back_Click(object sender, EventArgs e)
        {
            if (NavigationService.CanGoBack)
                NavigationService.GoBack();
            else
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
        private void CopyLinkItem_Click(object sender, EventArgs e)
        {
            // Source is null before any page has loaded, and then there is nothing to copy.
            if (WebBrowser_Search.Source != null)
                Clipboard.SetText(WebBrowser_Search.Source.AbsoluteUri);
        }
        private void IconBtn_Open_Click(object sender, EventArgs e)
        {
            Microsoft.Phone.Tasks.WebBrowserTask webBrowserTask = new Microsoft.Phone.Tasks.WebBrowserTask();
            // Opens the page currently shown, not the original query.
            webBrowserTask.Uri = WebBrowser_Search.Source;
            webBrowserTask.Show();
        }

        private void WebBrowser_Search_Navigated(object sender, NavigationEventArgs e)
        {
            currentUri = e.Uri;
        }


    }
}
