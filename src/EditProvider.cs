/*
 * Adds a new search provider or edits an existing one. A provider holds a name, a keyword, a
 * search string with a "{0}" slot, a favicon and a flag for whether the user added it. The Loaded
 * handler picks the mode from the query string: with ItemName the entry is loaded and its index
 * kept in Replacing; otherwise Replacing stays -1 and a new entry is added. Save reduces the name
 * and keyword to letters, requires "{0}" in the search string and adds a scheme, rejects
 * duplicates through AddProvider, then writes the list to the settings and goes back. A search
 * string can also be captured on the browser page; it returns through the "AcceptedUri"
 * application state, which a layout pass copies into the empty box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Search_service.Resources;
using static Search_service.AppSettings;
using System.Windows.Media.Imaging;
namespace Search_service
{
    public partial class EditProvider : PhoneApplicationPage
    {
        /// <summary>
        /// Replaced in the constructor by the settings list; Save assigns it back to the settings
        /// before saving them.
        /// </summary>
        private ObservableCollection<SearchProvider> localList = new ObservableCollection<SearchProvider>();
        AppSettings setting = new AppSettings();
        string ProviderName;
        bool isChanged;
        /// <summary>
        /// Index in localList of the entry being edited, or -1 in add mode; both AddProvider and
        /// Save branch on it.
        /// </summary>
        private int Replacing = -1;

        public EditProvider()
        {
            // Clearing the state first means a value left by an earlier visit to the browser page
            // is not copied into the empty search-string box; only an address accepted after this
            // point fills it.
            PhoneApplicationService.Current.State[@"AcceptedUri"] = String.Empty;

            InitializeComponent();
            BuildLocalizedApplicationBar();
            
            localList = setting.ListProviders;

        }

        /// <summary>
        /// Finds the entry by exact, case-sensitive name. The loop does not stop at a match, so if
        /// several entries shared a name, the last one would be loaded. For an entry the user did
        /// not add, the name and search string become read-only and the capture button is disabled,
        /// which leaves only the keyword editable.
        /// </summary>
        private void LoadToMindFields(string item)
        {
            for (int i = 0; i <= localList.Count - 1; i++)
            {
                if (localList[i].name == item)
                {
                    TextBox_Name.Text = localList[i].name;
                    TextBox_Keyword.Text = localList[i].keyword;
                    TextBox_string.Text = localList[i].search_string;
                    (Image_fav.Source) = new BitmapImage(localList[i].favicon);
                    Replacing = i;

                    if (!localList[i].isUserAdded)
                    {
                        TextBox_Name.IsReadOnly = true;
                        TextBox_string.IsReadOnly = true;
                        Button_AddVar.IsEnabled = false;
                    }
                }
            }
        }
    
        private Uri GetFavicon(string searchstr)
        {   
             return new Uri(searchstr);
        }
        /// <summary>
        /// Bundled icon, shown as the preview in add mode and given as the favicon to every new
        /// provider.
        /// </summary>
        static Uri defaultUri = new Uri("/images/Search-ico.png", UriKind.Relative);

        /// <summary>
        /// Returns a new provider, or null if a field is empty or the name or keyword matches
        /// another entry, ignoring case. In edit mode, a match against the entry being replaced is
        /// allowed. With an empty list the loop never runs and isOkay stays true, so the provider is
        /// built.
        /// </summary>
        private SearchProvider AddProvider(string name, string key, string searchstr, bool isUserAdd, Uri favicon)
        {
            SearchProvider provider = null;
            bool isOkay = true;
            if (name != String.Empty && key != String.Empty && searchstr != String.Empty)
            {
                for (int i = 0; i <= localList.Count - 1; i++)
                {
                    // In edit mode, a match at the edited entry's own index is allowed. For
                    // example, with "Bing"/"b" at index 0 being edited, the keyword "B" matches
                    // only index 0 and is accepted. A keyword already used by index 1 shows the
                    // message and moves focus to the keyword box.
                    if (Replacing >= 0)
                    {
                        if (key.ToLower() == localList[i].keyword.ToLower() || name.ToLower() == localList[i].name.ToLower())
                        {
                            if (i != Replacing)
                            {
                                isOkay = false;
                                MessageBox.Show(AppResources.NewProvMessageBox1Txt, AppResources.NewProvMessageBoxCap, MessageBoxButton.OK);
                                TextBox_Keyword.Focus();
                                break;
                            }
                            else isOkay = true;
                        }
                        else isOkay = true;


                    }
                    else
                        if ((localList[i].name.ToLower() == name.ToLower()) || ((localList[i].keyword.ToLower() == key.ToLower())))
                        {
                            isOkay = false;
                            MessageBox.Show(AppResources.NewProvMessageBox1Txt,
                                AppResources.NewProvMessageBoxCap,
                                MessageBoxButton.OK);
                            break;
                        }
                        else isOkay = true;
                }
                if (isOkay)
                {
                    // The constructor takes the search string before the keyword, unlike this
                    // method's parameters.
                    provider = new SearchProvider(name, searchstr, key, favicon, isUserAdd);
                }
            }

            return provider;
        }
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if(NavigationContext.QueryString.ContainsKey(@"Header"))
            {
                TextSubHeader.Text = NavigationContext.QueryString[@"Header"].ToString();
            }
            if (NavigationContext.QueryString.ContainsKey(@"ItemName"))
            {
                ProviderName = NavigationContext.QueryString["ItemName"].ToString();
                LoadToMindFields(ProviderName);   
            }
            else
            {
               
                Image_fav.Source = new BitmapImage(defaultUri);    
            }  
        }

        private byte WhatContains(string uri)
        {
            if (uri.StartsWith(@"http://")) return 1;//1 - http://
            if (uri.StartsWith(@"https://")) return 2;//2 - https://
            return 0;//if don't contains - 0

        }

        /// <summary>
        /// Keeps only the characters whose lowercase form appears in one of the two alphabet
        /// strings, and keeps them in their original case. Digits, spaces and punctuation are
        /// dropped, so "My Search 2" becomes "MySearch". When nothing is left, the user is told,
        /// and the empty result makes Save stop.
        /// </summary>
        private string AutoCorrectString(string str)
        {
           List< char> input_buffer=new List<char>();
           string SearchAlphabet=@"абвгдежзеёийклмнопрстуфхцчшщъыьэюя";
           string SearchAlphabet1 = @"abcdefghijklmnopqrstuvuwxyz";
           for (int i = 0; i <= str.Length - 1; i++ )
           {
             if (SearchAlphabet.Contains(str[i].ToString().ToLower()) || SearchAlphabet1.Contains(str[i].ToString().ToLower()))
             {
               input_buffer.Add(str[i]);
             }

           }
           str = string.Empty;
           foreach (char item in input_buffer)
           {
             str+= item;
           }
           if (str == string.Empty)
             MessageBox.Show(AppResources.SpecialChars);

            return str;
        }
        private string AutoUriStringCorrect(string uri)
        {
            if(!uri.Contains(@"{0}"))
            {
                if (MessageBox.Show(AppResources.NewProvMessageBox2Txt, AppResources.NewProvMessageBoxCap, MessageBoxButton.OK) == MessageBoxResult.OK)
                {
                    TextBox_string.Focus();
                }
                
                
                return string.Empty;  
            }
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
        /// <summary>
        /// The checks are joined by &amp;&amp;, so evaluation stops at the first field that fails,
        /// and at most one of their messages appears per Save. After all checks pass, each field is
        /// rewritten with its cleaned value. This second run of the cleaners shows no message,
        /// because the values were already found valid.
        /// </summary>
        private void Save()
        {
            isChanged = false;
            if (AutoUriStringCorrect(TextBox_string.Text) != string.Empty && AutoCorrectString(TextBox_Name.Text) != string.Empty && AutoCorrectString(TextBox_Keyword.Text) != string.Empty)
            {
                TextBox_string.Text = AutoUriStringCorrect(TextBox_string.Text);
                TextBox_Name.Text = AutoCorrectString(TextBox_Name.Text);
                TextBox_Keyword.Text = AutoCorrectString(TextBox_Keyword.Text);
                SearchProvider tempProvider;

                // A new provider is always marked as user-added and gets the default icon.
                if (Replacing < 0)
                {

                    tempProvider = AddProvider(TextBox_Name.Text.Trim(), TextBox_Keyword.Text.Trim(), TextBox_string.Text.Trim(), true,
                        defaultUri);
                    if (tempProvider == null)
                    { isChanged = false; }
                    else
                    {localList.Add(tempProvider); isChanged = true;}
                }
                else
                {
                    TextBox_string.Text = AutoUriStringCorrect(TextBox_string.Text);
                    // An edited provider keeps the user-added flag and favicon of the entry it
                    // replaces, and takes that entry's place at the same index.
                    tempProvider =
                        AddProvider(TextBox_Name.Text.Trim(), TextBox_Keyword.Text.Trim(), TextBox_string.Text.Trim(),
                                     localList[Replacing].isUserAdded, localList[Replacing].favicon);
                    if (tempProvider == null)
                    { isChanged = false; }
                    else
                        {localList[Replacing] = tempProvider; isChanged = true;}
                    
                }
                // When AddProvider rejects the entry, nothing is saved and the page stays open so
                // the fields can be corrected.
                if (isChanged)
                {
                    setting.ListProviders = localList;
                    setting.SaveSettings();
                    NavigationService.GoBack();
                }
            }
        }
        

        private void ButtonCheck_Tap(object sender, GestureEventArgs e)
        {
            

        }

        int tmp;
        /// <summary>
        /// Inserts "{0}" at the cursor, or moves an existing one there. A cursor after the old "{0}"
        /// stands three characters further left once it is removed.
        /// </summary>
        private void TextBox_string_ActionIconTapped(object sender, EventArgs e)
        {
            if (!TextBox_string.IsReadOnly)
            {
                int i = TextBox_string.SelectionStart;
                if (!TextBox_string.Text.Contains(@"{0}"))

                    TextBox_string.Text = TextBox_string.Text.Insert(i, @"{0}");
                else
                {
                    int old = TextBox_string.Text.IndexOf(@"{0}");
                    TextBox_string.Text = TextBox_string.Text.Remove(old, 3);
                    // If the cursor is at or before the old slot, it is used as it is. Take
                    // "abc{0}def" with the cursor at 8, just before "f": old is 3, the text
                    // becomes "abcdef", and Max(3, 5) puts "{0}" at 5, giving "abcde{0}f". A
                    // cursor inside the old slot, such as 4, gives Max(3, 1) = 3, so the slot
                    // stays where it was.
                    TextBox_string.Text = TextBox_string.Text.Insert(i <= old ? i : Math.Max(old, i - 3), @"{0}");

                }
            }

        }


        private void Button_Tap(object sender, GestureEventArgs e)
        {
        }

        private void TextBox_string_LostFocus(object sender, RoutedEventArgs e)
        {
            tmp = TextBox_string.SelectionStart;

        }

        private void Button_AddVar_Tap(object sender, GestureEventArgs e)
        {
            CallCreateProvider();

        }

        /// <summary>
        /// Enter moves focus through the fields in form order: name, then search string, then
        /// keyword.
        /// </summary>
        private void TextBox_Name_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ContentPanel.UpdateLayout();
                TextBox_string.Focus();
            }

        }

        private void TextBox_string_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ContentPanel.UpdateLayout();
                TextBox_Keyword.Focus();
            }
        }

        private void TextBox_Keyword_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ContentPanel.UpdateLayout();
            }
        }
        #region MainAppBar
        /// <summary>
        /// Save and cancel buttons; cancel leaves without writing anything to the settings.
        /// </summary>
        private void BuildLocalizedApplicationBar()
        {
            ApplicationBar = new ApplicationBar();
            ApplicationBar.Mode = ApplicationBarMode.Default;
            ApplicationBar.Opacity = 1.0;
            ApplicationBar.IsMenuEnabled = false;
            ApplicationBar.IsVisible = true;


            ApplicationBarIconButton button1 = new ApplicationBarIconButton(new Uri("/Toolkit.Content/save.png", UriKind.Relative));
            button1.Text = AppResources.EditProvAppBarSave;

            ApplicationBarIconButton button3 = new ApplicationBarIconButton(new Uri("/images/cancel.png", UriKind.Relative));
            button3.Text = AppResources.EditProvAppBarCancel;

            ApplicationBar.Buttons.Add(button1);
            ApplicationBar.Buttons.Add(button3);

            button3.Click += new EventHandler(IconBtn_cancel_Click);
            button1.Click += new EventHandler(IconBtn_save_Click);

        }
        private void IconBtn_save_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void IconBtn_cancel_Click(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }
        #endregion
        /// <summary>
        /// The address accepted on the browser page comes back through the "AcceptedUri" state,
        /// which the LayoutUpdated handler reads.
        /// </summary>
        private void CallCreateProvider()
        {
            NavigationService.Navigate(new Uri(@"/CreateProviderPage.xaml", UriKind.Relative));

        }

        private void TextBox_string_GotFocus(object sender, RoutedEventArgs e)
        {
         
        }

        private void PhoneApplicationPage_GotFocus(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Runs on every layout pass but fills the box only while it is empty, so a typed or loaded
        /// search string is not overwritten.
        /// </summary>
        private void PhoneApplicationPage_LayoutUpdated(object sender, EventArgs e)
        {
            if (PhoneApplicationService.Current.State.ContainsKey(@"AcceptedUri"))
                if (TextBox_string.Text == string.Empty)
                {
                    TextBox_string.Text = PhoneApplicationService.Current.State[@"AcceptedUri"].ToString();
                }
        }

        private void TextBox_Name_TextChanged(object sender, TextChangedEventArgs e)
        {
        }



    }
}
