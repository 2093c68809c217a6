/*
 * Edits the app's settings. The constructor sets the geolocation and suggestions switches from
 * AppSettings, builds the app bar and, when isJimmyNeed is set, adds an AdMob smart banner. Two
 * lists are bound to the same ListProviders collection: choosing in the default-engine picker
 * stores DefaultIndex, and each provider's context menu either edits it on the EditProvider page
 * or deletes it if it was user-added. Each time the page loads, it checks the provider at index 8,
 * may offer a reset, and may then ask for a store review. Both reset paths call ResetToDefault and
 * then offer to close the app.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Media;
using Microsoft.Devices;
using System.IO.IsolatedStorage;
using GoogleAds;

namespace Search_service
{
    public partial class Page1 : PhoneApplicationPage
    {
        /// <summary>
        /// Every handler on the page reads and writes settings through this one instance.
        /// </summary>
        protected AppSettings settings = new AppSettings();

        // Constructor
        public Page1()
        {
            InitializeComponent();

            // The switches show the stored settings; their handlers store each change.
            ToggleSwitchGeo.IsChecked = settings.UseGeoSvc;
            ToggleSwitchSuggestions.IsChecked = settings.Checkbox_suggestions;

            BuildLocalizedApplicationBar();

            // A separate instance, read only for the banner flag.
            var appSets = new AppSettings();

            if (appSets.isJimmyNeed)
                CreateBanner();
        }
        private void CreateBanner()
        {
            AdView myAd = new AdView();
            myAd.Format = AdFormats.SmartBanner;
            myAd.AdUnitID = "YOUR_ADMOB_AD_UNIT_ID";

            AdRequest adRequest = new AdRequest();

            // The banner is placed 445 pixels down from the top of SetsGrid and stretched across
            // its width.
            myAd.Margin = new System.Windows.Thickness(0, 445, 0, 10);
            myAd.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            myAd.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            SetsGrid.Children.Add(myAd);
            myAd.LoadAd(adRequest);
        }
        private void CheckIsNeededParamsExists()
        {
            // Both sides are lowered, so any casing of the name matches; only the entry at index 8
            // is checked.
            if (settings.ListProviders[8].name.ToLower() == "Yahoo".ToLower())
            {
                VibrateController vibrateController = VibrateController.Default;
                vibrateController.Start(TimeSpan.FromSeconds(0.3));
                var messRes = MessageBox.Show(Search_service.Resources.AppResources.UpdateNotice, Search_service.Resources.AppResources.NewProvMessageBoxCap, MessageBoxButton.OKCancel);
                if (messRes == MessageBoxResult.OK)
                {
                    // Declining leaves the list as it is, so the notice shows again on the next
                    // load.
                    settings.ResetToDefault();

                    var messResDel = MessageBox.Show(Search_service.Resources.AppResources.SettingsMsgRestart, Search_service.Resources.AppResources.SettingsMsgBoxResetCap, MessageBoxButton.OKCancel);
                    if (messResDel == MessageBoxResult.OK)
                    {
                        Application.Current.Terminate();
                    }
                }
           }
        }

        private void LongList_all_engines_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        private void List_Selected_engine_Loaded(object sender, RoutedEventArgs e)
        {
            // The default is read first, since filling the picker may select an item.
            int index = settings.DefaultIndex;
            List_Selected_engine.ItemsSource = settings.ListProviders;
            List_Selected_engine.SelectedIndex = index;
        }

        private void Check_Suggestions_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void List_Selected_engine_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 while nothing is selected, for example while items are being
            // replaced; skipping it keeps the stored default.
            if (List_Selected_engine.SelectedIndex >= 0)
                settings.DefaultIndex = List_Selected_engine.SelectedIndex;
        }

        private void LongList_all_engines_Loaded(object sender, RoutedEventArgs e)
        {
            LongList_all_engines.ItemsSource = settings.ListProviders;
        }

        private void deleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = (FrameworkElement)sender;
            // The context menu item shares the DataContext of the list entry it belongs to, so
            // this is the provider that was held.
            AppSettings.SearchProvider mi = (AppSettings.SearchProvider)menuItem.DataContext;
            // Built-in providers can't be deleted; only entries flagged isUserAdded reach the
            // removal.
            if (!mi.isUserAdded)
            {
                MessageBox.Show(Search_service.Resources.AppResources.SettingsMsgDefaultProv, Search_service.Resources.AppResources.SettingsMsgDefaultProvCap, MessageBoxButton.OK);
                return;
            }
            settings.ListProviders.Remove(mi);

            // The shortened list is written out through SaveSettings.
            settings.SaveSettings();
        }

        /// <summary>
        /// Opens EditProvider for the held provider, passing its escaped name and the edit header.
        /// </summary>
        private void editMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = (FrameworkElement)sender;
            AppSettings.SearchProvider mi = (AppSettings.SearchProvider)menuItem.DataContext;

            //передадим заголовок, для адекватности
            this.NavigationService.Navigate(new Uri("/EditProvider.xaml" + "?ItemName=" + Uri.EscapeDataString(mi.name) + "&Header=" + Search_service.Resources.AppResources.EditProvCaption, UriKind.Relative));
        }

        private void List_Selected_engine_LayoutUpdated(object sender, EventArgs e)
        {

        }

        private void ToggleSwitchGeo_Checked(object sender, RoutedEventArgs e)
        {
            // The label and the stored value change together.
            ToggleSwitchGeo.Content = Search_service.Resources.AppResources.SwitchContentOn;
            settings.UseGeoSvc = true;
        }

        private void ToggleSwitchGeo_Unchecked(object sender, RoutedEventArgs e)
        {
            ToggleSwitchGeo.Content = Search_service.Resources.AppResources.SwitchContentOff;
            settings.UseGeoSvc = false;
        }

        private void BuildLocalizedApplicationBar()
        {
            // сами кнопочки
            ApplicationBar = new ApplicationBar();
            ApplicationBar.Mode = ApplicationBarMode.Minimized;
            ApplicationBar.Opacity = 0.7;
            ApplicationBar.IsMenuEnabled = true;
            ApplicationBar.IsVisible = true;

            ApplicationBarIconButton add_search = new ApplicationBarIconButton(new Uri("/Toolkit.Content/add.png", UriKind.Relative));
            add_search.Text = Search_service.Resources.AppResources.SettingsAppBarAdd;

            ApplicationBarMenuItem menu_reset = new ApplicationBarMenuItem();
            menu_reset.Text = Search_service.Resources.AppResources.SettingsAppBarItemReset;

            //добавим в окно эти кнопочки
            ApplicationBar.Buttons.Add(add_search);
            ApplicationBar.MenuItems.Add(menu_reset);

            //подпишемся на события кликов
            menu_reset.Click += new EventHandler(ItemMenuReset_Click);
            add_search.Click += new EventHandler(IconBtn_AddSearch_Click);

        }

        /// <summary>
        /// Opens EditProvider with only the new-provider header and no ItemName, for adding a
        /// provider.
        /// </summary>
        private void IconBtn_AddSearch_Click(object sender, EventArgs e)
        {
            //передадим заголовок, для адекватности
            this.NavigationService.Navigate(new Uri("/EditProvider.xaml" + "?Header=" + Search_service.Resources.AppResources.NewProvCaption, UriKind.Relative));
        }

        private void ItemMenuReset_Click(object sender, EventArgs e)
        {
            var messRes = MessageBox.Show(Search_service.Resources.AppResources.SettingsMsgBoxReset, Search_service.Resources.AppResources.SettingsMsgBoxResetCap, MessageBoxButton.OKCancel);
            if (messRes == MessageBoxResult.OK)
            {
                // The reset happens before the second question, so declining to close the app
                // still keeps the reset.
                settings.ResetToDefault();

                var messResDel = MessageBox.Show(Search_service.Resources.AppResources.SettingsMsgRestart, Search_service.Resources.AppResources.SettingsMsgBoxResetCap, MessageBoxButton.OKCancel);
                if (messResDel == MessageBoxResult.OK)
                {
                    Application.Current.Terminate();
                }
            }
        }

        private void ToggleSwitchSuggestions_Checked(object sender, RoutedEventArgs e)
        {
            ToggleSwitchSuggestions.Content = Search_service.Resources.AppResources.SwitchContentOn;
            settings.Checkbox_suggestions = true;
        }

        private void ToggleSwitchSuggestions_Unchecked(object sender, RoutedEventArgs e)
        {
            ToggleSwitchSuggestions.Content = Search_service.Resources.AppResources.SwitchContentOff;
            settings.Checkbox_suggestions = false;
        }

        private void RunReview()
        {

            // The prompt appears once NumberOfRuns reaches 10 and the app has not been rated.
            // Declining resets the counter to 0, so the prompt waits until the counter reaches 10
            // again.
            if (settings.NumberOfRuns >= 10 && !settings.isRated)
            {

                //ask user    	
                if (MessageBox.Show(Search_service.Resources.AppResources.MsgRate    	
                , "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    Microsoft.Phone.Tasks.MarketplaceReviewTask marketplaceReviewTask = new Microsoft.Phone.Tasks.MarketplaceReviewTask();

                    marketplaceReviewTask.Show();
                    // Once set, isRated stops the prompt for good.
                    settings.isRated = true;
                }
                else
                    settings.NumberOfRuns = 0;

            }
        }
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every load, so both checks repeat each time the page is shown.
            CheckIsNeededParamsExists();
            RunReview();
        }

    }
}
