/*
 * Shows the license with one button whose text, accept or reject, follows the stored isAccepted
 * flag. Accepting sets the flag and goes back. Rejecting an accepted license clears the flag and
 * ends the app, and pressing back before accepting also ends it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Search_service.Resources;
using static Search_service.AppSettings;
using System.ComponentModel;
namespace Search_service
{
    public partial class LicensePage : PhoneApplicationPage
    {
        private AppSettings settings = new AppSettings();
        public LicensePage()
        {
            InitializeComponent();
            
        }

        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            if (!settings.isAccepted)
            {
                settings.isAccepted = true;
                NavigationService.GoBack();
            }
            else
            {
            settings.isAccepted = false;
            App.Current.Terminate();
            }
             Buttontext();
        }

        /// <summary>
        /// Cancelling the back press before terminating keeps the page from simply closing while
        /// the license is unaccepted.
        /// </summary>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            if (!settings.isAccepted)
            {
                e.Cancel = true;
                settings.isAccepted = false;
                App.Current.Terminate();
            }
           
            base.OnBackKeyPress(e);
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            Buttontext();
        }

        private void Buttontext()
        {
            if (!settings.isAccepted)
                ButtonAccept.Content = AppResources.AcceptLicense;
            else  ButtonAccept.Content = AppResources.RejectLicense;
        }
        
      

    }
}
