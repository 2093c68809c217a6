/*
 * Runs the main search screen. Each key release re-picks the search provider from a leading
 * keyword and starts a timer, whose tick fetches suggestions into an observable list bound to the
 * suggestion list. Enter or the search button escapes the query, formats it into the provider's
 * URL pattern, records it in history and navigates to the results page with that URL as a
 * parameter. NewDetermineProvider sets selectedProvider and isDefaultUsing, which ProcessingQuery
 * and TextBlock_Tap read, so it must run before them. Loading the page checks store licences, the
 * provider list and licence acceptance, and isJimmyNeed decides whether a banner and a buy menu
 * item appear.
 */
namespace Search_service {
	using Microsoft.Devices;
	using Microsoft.Phone.Controls;
	using Microsoft.Phone.Net.NetworkInformation;
	using Microsoft.Phone.Shell;
	using Microsoft.Phone.Tasks;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.IO.IsolatedStorage;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media.Imaging;
	using System.Windows.Navigation;
	using System.Windows.Threading;
	using Windows.ApplicationModel.Store;
	
	public class MainPage : PhoneApplicationPage {
	    /// <summary>
	    /// Provider that the next search or suggestion request uses; it falls back to the one at
	    /// settings.DefaultIndex whenever no typed keyword matches.
	    /// </summary>
	    private AppSettings.SearchProvider selectedProvider;
	
	    internal System.Windows.Controls.ControlTemplate ControlTemplateBox;
	
	    internal System.Windows.Controls.Grid LayoutRoot;
	
	    internal System.Windows.Controls.StackPanel TitlePanel;
	
	    internal System.Windows.Controls.Grid ContentPanel;
	
	    internal System.Windows.Controls.Grid bord;
	
	    internal System.Windows.Controls.TextBlock HelperBlock;
	
	    internal System.Windows.Controls.StackPanel Stack;
	
	    internal System.Windows.Controls.Border borda;
	
	    internal Microsoft.Phone.Controls.LongListSelector LongList_suggest;
	
	    internal System.Windows.Controls.TextBox search_box;
	
	    internal System.Windows.Controls.Image Image_fav;
	
	    internal System.Windows.Controls.TextBlock text_provider;
	
	    private SearchSuggestionsAPI suggestionAPI;
	
	    private DispatcherTimer timer;
	
	    private AppSettings settings;
	
	    /// <summary>
	    /// Bound to LongList_suggest in LongList_suggest_Loaded, so Clear and Add on this
	    /// collection update the list on screen directly.
	    /// </summary>
	    private ObservableCollection<GoogleSuggestion> listOfSuggestions;
	
	    /// <summary>
	    /// True while the default provider is in use, so the text is searched whole; false when a
	    /// typed keyword chose the provider, and the text up to the first space must be stripped.
	    /// </summary>
	    private bool isDefaultUsing;
	    
	    private bool _contentLoaded;
	
	    public MainPage() {
	        this.suggestionAPI = new SearchSuggestionsAPI();
	        this.timer = new DispatcherTimer();
	        this.settings = new AppSettings();
	        this.listOfSuggestions = new ObservableCollection<GoogleSuggestion>();
	        this.isDefaultUsing = true;
	        this.InitializeComponent();
	        this.selectedProvider = this.settings.ListProviders[this.settings.DefaultIndex];
	        this.BuildLocalizedApplicationBar();
	        // Counted once for every construction of this page.
	        this.settings.NumberOfRuns++;
	        // TimeSpan(long) counts 100-nanosecond ticks, so 1000 ticks is 0.1 ms, and the tick
	        // follows almost at once after a key is released.
	        this.timer.Interval = new TimeSpan(1000);
	        this.timer.Stop();
	        this.timer.Tick += new EventHandler(this.timer_Tick);
	        // CreateBanner adds to bord, which InitializeComponent sets, so it must come after it.
	        // The banner and the app bar both follow isJimmyNeed as it stands at construction, so
	        // a value changed later shows only when the page is built again.
	        if (this.settings.isJimmyNeed) {
	            this.CreateBanner();
	        }
	    }
	    
	    private void CreateBanner() {
	        GoogleAds.AdView banner = new GoogleAds.AdView {
	                Format = GoogleAds.AdFormats.Banner,
	                AdUnitID = "ca-app-pub-0000000000000000/0000000000"};
	        GoogleAds.AdRequest request = new GoogleAds.AdRequest();
	        banner.Margin = new Thickness(12, 0, 12, 0);
	        banner.VerticalAlignment = VerticalAlignment.Top;
	        banner.HorizontalAlignment = HorizontalAlignment.Left;
	        this.bord.Children.Add(banner);
	        banner.LoadAd(request);
	        banner.ReceivedAd += new EventHandler<GoogleAds.AdEventArgs>(this.banner_ReceivedAd);
	        banner.Name = "banner";
	    }
	    
	    private void banner_ReceivedAd(object sender, GoogleAds.AdEventArgs e) {
	        // Runs once an ad arrives and pushes HelperBlock 75 pixels down, so the banner at the
	        // top of bord does not cover it.
	        this.HelperBlock.Margin = new Thickness(12, 75, 12, 0);
	    }
	    
	    /// <summary>
	    /// Reads the box's text as it is at tick time, not at the key that started the timer. It
	    /// then stops the timer so that the next key-up can start it again.
	    /// </summary>
	    private void timer_Tick(object sender, EventArgs e) {
	        this.getSuggestions(this.search_box.Text);
	        this.timer.Stop();
	    }
	    
	    public string StringCode {
	        get;
	        set;
	    }
	    
	    protected override void OnNavigatedTo(NavigationEventArgs e) {
	        // A "query" parameter in the navigation URI pre-fills the box; without one, the
	        // previous text stays.
	        if (this.NavigationContext.QueryString.ContainsKey("query")) {
	            string query = this.NavigationContext.QueryString["query"];
	            this.search_box.Text = query;
	        }
	        base.OnNavigatedTo(e);
	        // Puts the caret after the last character so that typing continues the text.
	        this.search_box.SelectionStart = this.search_box.Text.Length;
	        this.search_box.Focus();
	    }
	    
	    private void CheckLicenseTerms() {
	        if (!this.settings.isAccepted) {
	            // Runs on every Loaded, so the licence page opens again each time until
	            // settings.isAccepted is true.
	            this.NavigationService.Navigate(new Uri("/LicensePage.xaml", UriKind.RelativeOrAbsolute));
	        }
	    }
	    
	    private void CheckIsNeededParamsExists() {
	        // Acts only when the provider at index 8 has the name in this literal, compared
	        // case-insensitively. OK at the first prompt resets all settings, and OK at the second
	        // closes the app; Cancel at either prompt leaves the page running.
	        if ((this.settings.ListProviders[8].name.ToLower() == "yahoo".ToLower())) {
	            VibrateController vibrate = VibrateController.Default;
	            vibrate.Start(TimeSpan.FromSeconds(0.3));
	            MessageBoxResult result = MessageBox.Show(Search_service.Resources.AppResources.UpdateNotice, Search_service.Resources.AppResources.NewProvMessageBoxCap, MessageBoxButton.OKCancel);
	            if ((result == MessageBoxResult.OK)) {
	                this.settings.ResetToDefault();
	                MessageBoxResult new_result = MessageBox.Show(Search_service.Resources.AppResources.SettingsMsgRestart, Search_service.Resources.AppResources.SettingsMsgBoxResetCap, MessageBoxButton.OKCancel);
	                if ((new_result == MessageBoxResult.OK)) {
	                    Application.Current.Terminate();
	                }
	            }
	        }
	    }
	    
	    private async void CheckIsJimmy() {
	        // Runs only on the first run. Each product overwrites isJimmyNeed, so the last product
	        // listed decides it. An exception leaves isFirstRun true, so the check repeats on the
	        // next load.
	        if (this.settings.isFirstRun) {
	            try {
	                ListingInformation listings = await CurrentApp.LoadListingInformationAsync();
	                if ((listings != null)) {
	                    foreach (string productId in listings.ProductListings.Keys) {
	                        this.settings.isJimmyNeed = (CurrentApp.LicenseInformation.ProductLicenses[productId].IsActive == false);
	                    }
	                }
	                this.settings.isFirstRun = false;
	            }
	            catch (Exception exp) {
	                // MessageBox.Show takes the body first and the caption second, so "Error" is
	                // the body and the exception message is the title.
	                MessageBox.Show("Error", exp.Message, MessageBoxButton.OK);
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Returns the text to put into the provider URL, or empty if nothing but whitespace
	    /// remains. "+" is escaped first so it is not read as a space, and "&" and "#" so they do
	    /// not end the query.
	    /// </summary>
	    private string ProcessingQuery(string query) {
	        // For example, "a+b & c" becomes "a%2Bb %26 c"; all other characters are passed
	        // through unchanged.
	        query = query.Replace("+", "%2B").Replace("&", "%26").Replace("#", "%23");
	        if (this.isDefaultUsing) {
	            if ((query.Trim() != string.Empty)) {
	                return query;
	            }
	            else {
	                return string.Empty;
	            }
	        }
	        else {
	            // Drops everything up to and including the first space, so "w cats" gives "cats".
	            // With no space, IndexOf returns -1, nothing is removed and the whole text stays.
	            query = query.Remove(0, (query.IndexOf(" ") + 1));
	            if ((query.Trim() != string.Empty)) {
	                return query;
	            }
	            else {
	                return string.Empty;
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Returns null for an empty query or when building the URI throws, and callers treat null
	    /// as "do not search".
	    /// </summary>
	    private Uri processingUri(string query) {
	        Uri query_uri;
	        if ((query != string.Empty)) {
	            try {
	                // The search_string pattern takes the escaped query at {0}. The history entry
	                // is written only if that URI can be built, and it is written before the
	                // navigation URI is built from the same pattern.
	                this.settings.AddToHistoryList(new Uri(string.Format(this.selectedProvider.search_string, query)), query);
	                query_uri = new Uri(string.Format(this.selectedProvider.search_string, query));
	            }
	            catch (Exception ex) {
	                MessageBox.Show(ex.Message);
	                query_uri = null;
	            }
	        }
	        else {
	            return null;
	        }
	        return query_uri;
	    }
	    
	    private void search(string search_query) {
	        // ProcessingQuery depends on isDefaultUsing as last set by NewDetermineProvider from
	        // the current text.
	        Uri query = this.processingUri(this.ProcessingQuery(search_query));
	        if ((query != null)) {
	            // The absolute provider URL goes in escaped as the Query parameter, so any '&' it
	            // contains stays in it.
	            this.NavigationService.Navigate(new Uri(string.Format("/SearchResultPage.xaml?Query={0}", Uri.EscapeDataString(query.AbsoluteUri)), UriKind.Relative));
	        }
	    }
	    
	    /// <summary>
	    /// async void, so callers do not wait for it, and several calls can run at once when key
	    /// presses and focus changes overlap.
	    /// </summary>
	    private async void getSuggestions(string query) {
	        List<GoogleSuggestion> Results;
	        GoogleSuggestion item;
	        int i;
	        // Any exception from the request or the list update is swallowed, which leaves the
	        // list as the last Clear or Add left it.
	        try {
	            // Suggestions are fetched only when they are enabled in settings and text remains
	            // after the keyword is stripped; for example, "w " alone with a matching keyword
	            // "w" hides the list.
	            if ((this.settings.Checkbox_suggestions && (this.ProcessingQuery(query) != string.Empty))) {
	                // The list is cleared before the await, so the old suggestions disappear while
	                // the request is pending, and again after it, so overlapping requests do not
	                // add to each other's results.
	                this.listOfSuggestions.Clear();
	                // Suggestions are requested in the UI language's two-letter code, such as
	                // "en", with the query unescaped, as the API escapes it itself.
	                Results = await this.suggestionAPI.GetSearchSuggestions(Uri.UnescapeDataString(this.ProcessingQuery(query)), Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
	                this.listOfSuggestions.Clear();
	                // Copies the results in order, and the list is shown only if at least one came
	                // back.
	                for (i = 0; (i <= (Results.Count - 1)); i++) {
	                    this.listOfSuggestions.Add(Results[i]);
	                }
	                if ((this.listOfSuggestions.Count > 0)) {
	                    this.LongList_suggest.Visibility = Visibility.Visible;
	                    this.borda.Visibility = Visibility.Visible;
	                }
	                else {
	                    this.LongList_suggest.Visibility = Visibility.Collapsed;
	                    this.borda.Visibility = Visibility.Collapsed;
	                }
	            }
	            else {
	                this.LongList_suggest.Visibility = Visibility.Collapsed;
	                this.borda.Visibility = Visibility.Collapsed;
	                this.listOfSuggestions.Clear();
	            }
	        }
	        catch {
	        }
	    }
	    
	    private void search_box_GotFocus(object sender, RoutedEventArgs e) {
	        // The provider must be chosen before suggestions are fetched, because ProcessingQuery
	        // strips the keyword only when isDefaultUsing is false.
	        this.NewDetermineProvider();
	        this.getSuggestions(this.search_box.Text);
	    }
	    
	    private void search_box_Loaded(object sender, RoutedEventArgs e) {
	        this.search_box.Focus();
	    }
	    
	    private void search_box_KeyDown(object sender, KeyEventArgs e) {
	        // Enter on an empty box does nothing. KeyUp ignores Enter, so a search does not also
	        // start a suggestion request.
	        if (((e.Key == Key.Enter) 
	                    && (this.search_box.Text != string.Empty))) {
	            this.search(this.search_box.Text);
	        }
	    }
	    
	    private void UpdateUI() {
	        this.Image_fav.Source = new BitmapImage(this.selectedProvider.favicon);
	        // Shows the selected provider's icon and its name in lower case.
	        this.text_provider.Text = this.selectedProvider.name.ToLower();
	    }
	    
	    /// <summary>
	    /// Linear scan: with duplicate keywords the first in the list wins, and null means no
	    /// provider has that keyword.
	    /// </summary>
	    public AppSettings.SearchProvider findProvider(string keyword) {
	        for (int i = 0; (i < this.settings.ListProviders.Count); i++) {
	            if ((this.settings.ListProviders[i].keyword == keyword)) {
	                return this.settings.ListProviders[i];
	            }
	        }
	        return null;
	    }
	    
	    private void NewDetermineProvider() {
	        if ((this.search_box.Text != string.Empty)) {
	            // The keyword is the text before the first space, so "w cats" gives "w". With no
	            // space yet, as in "cats", Substring(0, 0) gives the empty string, which is looked
	            // up like any other keyword unless the selected provider's keyword is already
	            // empty.
	            string keyword = this.search_box.Text.Substring(0, (this.search_box.Text.IndexOf(" ") + 1));
	            keyword = keyword.Trim();
	            // When the keyword is unchanged, nothing is touched, so typing more query text
	            // neither redraws the provider nor changes isDefaultUsing.
	            if ((this.selectedProvider.keyword != keyword)) {
	                AppSettings.SearchProvider prov = this.findProvider(keyword);
	                if ((prov != null)) {
	                    this.selectedProvider = prov;
	                    this.isDefaultUsing = false;
	                    this.UpdateUI();
	                }
	                else {
	                    // An unknown keyword falls back to the default provider, and the text is
	                    // then searched whole, keyword included.
	                    this.selectedProvider = this.settings.ListProviders[this.settings.DefaultIndex];
	                    this.UpdateUI();
	                    this.isDefaultUsing = true;
	                }
	            }
	        }
	        else {
	            // An empty box always returns to the default provider.
	            this.selectedProvider = this.settings.ListProviders[this.settings.DefaultIndex];
	            this.UpdateUI();
	            this.isDefaultUsing = true;
	        }
	    }
	    
	    private void search_box_KeyUp(object sender, KeyEventArgs e) {
	        // Enter is handled by KeyDown. Every other key re-picks the provider and, unless a
	        // tick is already pending, starts the timer, so keys released before the tick share
	        // one request.
	        if ((e.Key != Key.Enter)) {
	            this.NewDetermineProvider();
	            if ((this.timer.IsEnabled == false)) {
	                this.timer.Start();
	            }
	        }
	    }
	    
	    private void search_box_TextChanged(object sender, TextChangedEventArgs e) {
	    }
	    
	    private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e) {
	        // Each Loaded resets the provider to the default before the checks run. CheckIsJimmy
	        // is async void, so the other two checks start before the store listing returns, and
	        // CheckLicenseTerms may navigate away once CheckIsNeededParamsExists has closed its
	        // prompts.
	        this.selectedProvider = this.settings.ListProviders[this.settings.DefaultIndex];
	        this.UpdateUI();
	        this.CheckIsJimmy();
	        this.CheckIsNeededParamsExists();
	        this.CheckLicenseTerms();
	    }
	    
	    private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e) {
	    }
	    
	    private void voicesearch_appBtn(object sender, EventArgs e) {
	    }
	    
	    private void ActionIcon_Tap(object sender, System.Windows.Input.GestureEventArgs e) {
	        // Clearing the text makes NewDetermineProvider return to the default, and
	        // getSuggestions with empty text hides and empties the suggestion list.
	        this.search_box.Text = string.Empty;
	        this.NewDetermineProvider();
	        this.getSuggestions(this.search_box.Text);
	        this.search_box.Focus();
	    }
	    
	    /// <summary>
	    /// Buy handler. The last product without an active license is the one offered. isJimmyNeed
	    /// ends false after a completed purchase or with nothing to buy, true otherwise.
	    /// </summary>
	    private async void CheckIsBought() {
	        try {
	            ListingInformation listings = await CurrentApp.LoadListingInformationAsync();
	            string purchaseId;
	            purchaseId = string.Empty;
	            foreach (string productId in listings.ProductListings.Keys) {
	                if ((CurrentApp.LicenseInformation.ProductLicenses[productId].IsActive == false)) {
	                    // purchaseId keeps the last inactive product. An active product listed
	                    // after it sets isJimmyNeed to false, but purchaseId stays set.
	                    purchaseId = listings.ProductListings[productId].ProductId;
	                    this.settings.isJimmyNeed = true;
	                }
	                else {
	                    this.settings.isJimmyNeed = false;
	                }
	            }
	            try {
	                if ((purchaseId != string.Empty)) {
	                    await CurrentApp.RequestProductPurchaseAsync(purchaseId, false);
	                    // The licence is checked again after the request returns: a cancelled
	                    // purchase returns too and leaves it inactive, and the add-on unpaid.
	                    if ((CurrentApp.LicenseInformation.ProductLicenses[purchaseId].IsActive == false)) {
	                        return;
	                    }
	                    CurrentApp.ReportProductFulfillment(purchaseId);
	                    MessageBox.Show(Search_service.Resources.AppResources.Thanks, string.Empty, MessageBoxButton.OK);
	                }
	                // Reached after a fulfilled purchase, or when no product needed buying.
	                this.settings.isJimmyNeed = false;
	            }
	            catch (Exception) {
	                // Any failure of the purchase request or the fulfilment report leaves
	                // isJimmyNeed true.
	                this.settings.isJimmyNeed = true;
	            }
	        }
	        catch (Exception ex) {
	            // Reached when loading the listing or reading its licences throws; the exception
	            // message is shown as the caption, with an empty body.
	            MessageBox.Show(string.Empty, ex.Message, MessageBoxButton.OK);
	        }
	    }
	    
	    private void BuildLocalizedApplicationBar() {
	        // Built in code, so the labels come from AppResources. buy_item is added only when
	        // isJimmyNeed is set, between the settings and about items.
	        this.ApplicationBar = new ApplicationBar();
	        this.ApplicationBar.Mode = ApplicationBarMode.Default;
	        this.ApplicationBar.Opacity = 1;
	        this.ApplicationBar.IsMenuEnabled = true;
	        this.ApplicationBar.IsVisible = true;
	        ApplicationBarIconButton history_abb = new ApplicationBarIconButton(new Uri("/Toolkit.Content/ApplicationBar.Select.png", UriKind.RelativeOrAbsolute));
	        history_abb.Text = Search_service.Resources.AppResources.MainPageAppBarHistory;
	        this.ApplicationBar.Buttons.Add(history_abb);
	        ApplicationBarIconButton barcode_abb = new ApplicationBarIconButton(new Uri("/Toolkit.Content/appbar.barcode.png", UriKind.RelativeOrAbsolute));
	        barcode_abb.Text = Search_service.Resources.AppResources.BarcodeAppBtn;
	        this.ApplicationBar.Buttons.Add(barcode_abb);
	        ApplicationBarIconButton simplesearch_abb = new ApplicationBarIconButton(new Uri("/Toolkit.Content/feature.search.png", UriKind.RelativeOrAbsolute));
	        simplesearch_abb.Text = Search_service.Resources.AppResources.MainPageAppBarSearch;
	        this.ApplicationBar.Buttons.Add(simplesearch_abb);
	        ApplicationBarIconButton update_abb = new ApplicationBarIconButton(new Uri("/Toolkit.Content/favs.png", UriKind.RelativeOrAbsolute));
	        update_abb.Text = Search_service.Resources.AppResources.MainPageAppBarRate;
	        this.ApplicationBar.Buttons.Add(update_abb);
	        ApplicationBarMenuItem settings_item = new ApplicationBarMenuItem(Search_service.Resources.AppResources.MainPageAppBarItemSets);
	        this.ApplicationBar.MenuItems.Add(settings_item);
	        ApplicationBarMenuItem buy_item;
	        if (this.settings.isJimmyNeed) {
	            buy_item = new ApplicationBarMenuItem(Search_service.Resources.AppResources.MainPageAppBarBuy);
	            this.ApplicationBar.MenuItems.Add(buy_item);
	            buy_item.Click += new EventHandler(this.buy_app_btn_Click);
	        }
	        ApplicationBarMenuItem about_item = new ApplicationBarMenuItem(Search_service.Resources.AppResources.MainPageAppBarItemAbout);
	        this.ApplicationBar.MenuItems.Add(about_item);
	        history_abb.Click += new EventHandler(this.history_appBtn_Click);
	        simplesearch_abb.Click += new EventHandler(this.search_btn_Click);
	        update_abb.Click += new EventHandler(this.rateapp_btn_Click);
	        settings_item.Click += new EventHandler(this.open_settings_btn_Click);
	        about_item.Click += new EventHandler(this.open_about_Click);
	        barcode_abb.Click += new EventHandler(this.barcode_btn_Click);
	    }
	    
	    private void barcode_btn_Click(object sender, EventArgs e) {
	        this.NavigationService.Navigate(new Uri("/ScannerPage.xaml", UriKind.RelativeOrAbsolute));
	    }
	    
	    private void buy_app_btn_Click(object sender, EventArgs e) {
	        this.CheckIsBought();
	    }
	    
	    private void open_about_Click(object sender, EventArgs e) {
	        this.NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.RelativeOrAbsolute));
	    }
	    
	    private void open_settings_btn_Click(object sender, EventArgs e) {
	        this.NavigationService.Navigate(new Uri("/SettingsPage.xaml", UriKind.RelativeOrAbsolute));
	    }
	    
	    private void rateapp_btn_Click(object sender, EventArgs e) {
	        MarketplaceReviewTask review_task = new MarketplaceReviewTask();
	        review_task.Show();
	    }
	    
	    private void search_btn_Click(object sender, EventArgs e) {
	        // An empty box is only refocused. Whitespace-only text still goes to search, where
	        // ProcessingQuery returns empty and no navigation happens.
	        if ((this.search_box.Text != "")) {
	            this.search(this.search_box.Text);
	        }
	        else {
	            this.search_box.Focus();
	        }
	    }
	    
	    private void history_appBtn_Click(object sender, EventArgs e) {
	        this.NavigationService.Navigate(new Uri("/HistoryPage.xaml", UriKind.RelativeOrAbsolute));
	    }
	    
	    private void LongList_suggest_Loaded(object sender, RoutedEventArgs e) {
	        this.LongList_suggest.ItemsSource = this.listOfSuggestions;
	    }
	    
	    private void TextBlock_Tap(object sender, System.Windows.Input.GestureEventArgs e) {
	        // The tapped element's DataContext is the GoogleSuggestion that the list binding gave
	        // it.
	        FrameworkElement fe = ((FrameworkElement)(sender));
	        GoogleSuggestion gs = ((GoogleSuggestion)(fe.DataContext));
	        // Keeps the chosen keyword in front while a keyword provider is active, so keyword "w"
	        // and phrase "cats" give "w cats". The tap fills the box but does not search.
	        if (this.isDefaultUsing) {
	            this.search_box.Text = gs.Phrase;
	        }
	        else {
	            this.search_box.Text = (this.selectedProvider.keyword + (' ' + gs.Phrase));
	        }
	        this.search_box.Focus();
	        this.search_box.SelectionStart = this.search_box.Text.Length;
	    }
	    
	    private void search_box_LostFocus(object sender, RoutedEventArgs e) {
	        // Only hides the list; its items stay until the next getSuggestions call.
	        this.LongList_suggest.Visibility = Visibility.Collapsed;
	        this.borda.Visibility = Visibility.Collapsed;
	    }
	    
	    /// <summary>
	    /// Loads MainPage.xaml once, guarded by _contentLoaded, then fetches each named element; a
	    /// name missing from the XAML leaves that field null.
	    /// </summary>
	    [DebuggerNonUserCode()]
	    public void InitializeComponent() {
	        if (_contentLoaded) {
	            return;
	        }
	        _contentLoaded = true;
	        Application.LoadComponent(this, new System.Uri("/Search_service;component/MainPage.xaml", System.UriKind.Relative));
	        this.ControlTemplateBox = ((System.Windows.Controls.ControlTemplate)(this.FindName("ControlTemplateBox")));
	        this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
	        this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
	        this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
	        this.bord = ((System.Windows.Controls.Grid)(this.FindName("bord")));
	        this.HelperBlock = ((System.Windows.Controls.TextBlock)(this.FindName("HelperBlock")));
	        this.Stack = ((System.Windows.Controls.StackPanel)(this.FindName("Stack")));
	        this.borda = ((System.Windows.Controls.Border)(this.FindName("borda")));
	        this.LongList_suggest = ((Microsoft.Phone.Controls.LongListSelector)(this.FindName("LongList_suggest")));
	        this.search_box = ((System.Windows.Controls.TextBox)(this.FindName("search_box")));
	        this.Image_fav = ((System.Windows.Controls.Image)(this.FindName("Image_fav")));
	        this.text_provider = ((System.Windows.Controls.TextBlock)(this.FindName("text_provider")));
	    }
	}
}
