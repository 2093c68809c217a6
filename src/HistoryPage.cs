/*
 * Shows the saved history addresses from the settings in a multi-select list, and opens a tapped
 * address on the search results page. With nothing selected, the clear button offers to erase the
 * whole list; with a selection, it removes only the selected entries. Either way, the settings are
 * saved afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using static Search_service.AppSettings;
using Microsoft.Phone.Tasks;
using Search_service.Resources;


namespace Search_service
{
    public partial class HistoryPage : PhoneApplicationPage
    {

        protected AppSettings settings = new AppSettings();
        
        
        public HistoryPage()
        {
            InitializeComponent();
            BuildLocalizedApplicationBar();
        }

        private void LongList_History_Loaded(object sender, RoutedEventArgs e)
        {
            LongList_History.ItemsSource = settings.HistoryUriList;
        }

        private void TextBlock_Tap(object sender, GestureEventArgs e)
        {
            
        }

        private void ClearHistory()
        {
            // Clearing everything needs an empty selection and a non-empty list. Once Loaded has
            // run, ItemsSource is the settings' history list, so Clear empties the stored history
            // itself. isClearPrivacyData records that the history was cleared.
            if (LongList_History.SelectedItems.Count == 0 && LongList_History.ItemsSource.Count > 0)
            {
                var res = MessageBox.Show(AppResources.HistoryConfirmText, AppResources.HistoryComfirmCap, MessageBoxButton.OKCancel);
                if (res == MessageBoxResult.OK)
                {
                    LongList_History.ItemsSource.Clear();
                    settings.isClearPrivacyData = true;
                }
            }
            
            
            // The loop ends only when the selection is empty, so it relies on each removal from
            // the bound list also dropping that item from SelectedItems.
            while (LongList_History.SelectedItems.Count > 0)
            {
                settings.HistoryUriList.Remove((HistoryItem)LongList_History.SelectedItems[0]);
            }
            settings.SaveSettings();

        }

        private void StackPanel_Tap(object sender, GestureEventArgs e)
        {
            var ep = (FrameworkElement)sender;
            // The address is escaped into the query string, so its own "&" or "#" stays in the
            // parameter.
            if (ep.DataContext != null)  NavigationService.Navigate(new Uri(string.Format("/SearchResultPage.xaml?Query={0}", Uri.EscapeDataString(((AppSettings.HistoryItem)ep.DataContext).uri.AbsoluteUri)), UriKind.Relative));
           
        }

        #region appbar
        private void BuildLocalizedApplicationBar()
        {
            ApplicationBar = new ApplicationBar();
            ApplicationBar.Mode = ApplicationBarMode.Default;
            ApplicationBar.Opacity = 0.7;
            ApplicationBar.IsMenuEnabled = false;
            ApplicationBar.IsVisible = true;

            ApplicationBarIconButton button = new ApplicationBarIconButton(new Uri("/Toolkit.Content/delete.png", UriKind.Relative));
            button.Text = AppResources.HistoryPageAppBarClear;
            ApplicationBar.Buttons.Add(button);
            button.Click += new EventHandler(IconBtn_Clear_Click);
        }
        private void IconBtn_Clear_Click(object sender, EventArgs e)
        {
            ClearHistory();
        }
        #endregion
    }
}
