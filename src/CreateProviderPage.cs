using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Search_service.Resources;
using static Search_service.AppSettings;
namespace Search_service
{
    public partial class CreateProviderPage : PhoneApplicationPage
    {
        public CreateProviderPage()
        {
            InitializeComponent();
            SystemTray.SetIsVisible(this, true);
            BuildLocalizedAppBar();

        }

        private void BuildLocalizedAppBar()
        {
            ApplicationBar = new ApplicationBar();
            ApplicationBar.Mode = ApplicationBarMode.Default;
            ApplicationBar.Opacity = 0.7;
            ApplicationBar.IsMenuEnabled = true;
            ApplicationBar.IsVisible = true;


            ApplicationBarIconButton button = new ApplicationBarIconButton(new Uri("/Toolkit.Content/ApplicationBar.Check.png", UriKind.Relative));
            button.Text = AppResources.PageCreateProvAccept;
            ApplicationBar.Buttons.Add(button);
            button.Click += new EventHandler(IconBtn_Refresh_Click);
        }

        private void IconBtn_Refresh_Click(object sender, EventArgs e)
        {
            // Taps do nothing while a page is loading, that is, between Navigating and
            // LoadCompleted or NavigationFailed.
            if (!BrowserNavigating)
            {
                // An address typed without Enter gets its scheme here, as Enter gives it.
                AddressBox.Text = AutoUriStringCorrect(AddressBox.Text);
                var Uri = this.TryAcceptUri();
                if (Uri != null)
                {

                    PhoneApplicationService.Current.State[@"AcceptedUri"] = Uri.AbsoluteUri + "{0}";
                    NavigationService.GoBack();
                }
                else MessageBox.Show(AppResources.PageCreateProvMsgBoxText, AppResources.PageCreateProvMsgBoxCap, MessageBoxButton.OK);

            }

         }

        private Uri TryAcceptUri()
        {
            int IndexOf = 0;
            if (AddressBox.Text.Contains(@"q="))
            {
                IndexOf = AddressBox.Text.IndexOf(@"q=");
                return new Uri(AddressBox.Text.Substring(0, IndexOf + 2));
            }
            else if (AddressBox.Text.Contains(@"&text="))
            {
                IndexOf = AddressBox.Text.IndexOf(@"&text=");
                return new Uri(AddressBox.Text.Substring(0, IndexOf + 6));
            }
            else if (AddressBox.Text.Contains(@"search="))
            {
                IndexOf = AddressBox.Text.IndexOf(@"search=");
                return new Uri(AddressBox.Text.Substring(0, IndexOf + 7));
            }
            else if (AddressBox.Text.Contains(@"p="))
            {
                IndexOf = AddressBox.Text.IndexOf(@"p=");
                return new Uri(AddressBox.Text.Substring(0, IndexOf + 2));
            }
            else if (AddressBox.Text.Contains(@"s="))
            {
                IndexOf = AddressBox.Text.IndexOf(@"s=");
                return new Uri(AddressBox.Text.Substring(0, IndexOf + 2));
            }
            else if (AddressBox.Text.Contains(@"MT="))
            {
                IndexOf = AddressBox.Text.IndexOf(@"MT=");
                return new Uri(AddressBox.Text.Substring(0, IndexOf + 3));
            }
            else if (AddressBox.Text.Contains(@"str="))
            {
                IndexOf = AddressBox.Text.IndexOf(@"str=");
                return new Uri(AddressBox.Text.Substring(0, IndexOf + 4));
            }
            else return null;
        }


        private byte WhatContains(string uri)
        {
            if (uri.StartsWith(@"http://")) return 1;//1 - http://
            if (uri.StartsWith(@"https://")) return 2;//2 - https://
            return 0;//if don't contains - 0
            
        }

        private string AutoUriStringCorrect(string uri)
        {
            switch (WhatContains(uri))
            {
                case 0:
                    uri = uri.Insert(0, @"http://");
                    return uri;
                case 1:
                    if (uri.IndexOf(@"http://") == 0)
                        return uri;
                    else
                    {
                        uri = uri.Remove(uri.IndexOf(@"http://"), "http://".Length);
                        uri = uri.Insert(0, @"http://");
                        return uri;
                    }
                case 2:
                    if (uri.IndexOf(@"https://") == 0)
                        return uri;
                    else
                    {
                        uri = uri.Remove(uri.IndexOf(@"https://"), "https://".Length);
                        uri = uri.Insert(0, @"https://");
                        return uri;
                    }
                default: return string.Empty;
            }
        }

        private void Button_Tap(object sender, GestureEventArgs e)
        {
            if (Browser.Source != null)
            {
                Browser.Navigate(Browser.Source);
            }
        }

        /// <summary>
        /// The box is normalized before navigating because new Uri with a single string argument
        /// needs an absolute address. An empty box is ignored.
        /// </summary>
        private void AddressBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                if (AddressBox.Text != System.String.Empty)
                {
                    AddressBox.Text = AutoUriStringCorrect(AddressBox.Text);
                    Browser.Navigate(new Uri(AddressBox.Text));
                    Browser.Focus();
                }
        }


        /// <summary>
        /// A new progress indicator is made on every navigation. BrowserNavigating stays true until
        /// LoadCompleted or NavigationFailed runs, which blocks the accept button.
        /// </summary>
        void Browser_Navigating(object sender, NavigatingEventArgs e)
        {
            var progressIndicator = new ProgressIndicator();
            progressIndicator.IsIndeterminate = true;
            progressIndicator.IsVisible = true;            
            progressIndicator.Text = AppResources.Loading;
            SystemTray.SetProgressIndicator(this, progressIndicator);
            BrowserNavigating = true;


        }

        /// <summary>
        /// Copying Source back keeps the box in step with the page actually shown, including pages
        /// reached by following links, so accept works on that page. When Source is null, the box
        /// is left as it is.
        /// </summary>
        void Browser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            
            SystemTray.SetProgressIndicator(this, null);
            BrowserNavigating = false;
            if (Browser.Source != null)
            {
                this.AddressBox.Text = Browser.Source.ToString();
            }
        }

        /// <summary>
        /// Setting Cancel stops the system from leaving the page on its own. Back first steps
        /// through the browser's history, and it leaves the page only when that history is empty.
        /// </summary>
        private void PhoneApplicationPage_BackKeyPress(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            if (Browser.CanGoBack)
            {
                Browser.GoBack();
            }
            else
            {
                if (NavigationService.CanGoBack)
                    NavigationService.GoBack();
            }
        }

        private void Browser_Hold(object sender, GestureEventArgs e)
        {
          
        }

        private void Browser_Loaded(object sender, RoutedEventArgs e)
        {
            Browser.NavigateToString(AppResources.HelpHtml);
        }

        /// <summary>
        /// Selecting all on focus lets a new address replace the old one as soon as the user types.
        /// </summary>
        private void AddressBox_GotFocus(object sender, RoutedEventArgs e)
        {
            AddressBox.SelectAll();
        }

        /// <summary>
        /// Shared by the navigation handlers and the accept handler. It starts false, so accept
        /// works before any navigation has happened.
        /// </summary>
        private bool BrowserNavigating=false;

        #region BrowserStartPage

        /// <summary>
        /// The tray indicator is removed on failure, and BrowserNavigating is reset so accept
        /// works again.
        /// </summary>
        private void Browser_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            SystemTray.SetProgressIndicator(this, null);
            BrowserNavigating = false;
        }
        #endregion
    }
}
