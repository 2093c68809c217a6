/*
 * Checks the settings page and the provider editor: the provider list and default, the suggestion
 * switch, deleting, resetting, adding and editing providers, and building a template from a page
 * in the browser. Tests chain Run or Accepted sessions on one storage to see what was saved.
 * WithMine lets a test start with a user-added provider already stored.
 */
using System;
using System.Linq;
using Search_service.Resources;
using Xunit;
using static Search_service.Tests.Phones;

namespace Search_service.Tests
{
    public class SettingsTests
    {
        static readonly string Settings = "appbar " + AppResources.MainPageAppBarItemSets;
        static readonly string Add = "appbar " + AppResources.SettingsAppBarAdd;
        static readonly string Save = "appbar " + AppResources.EditProvAppBarSave;

        /// <summary>
        /// Stores the licence accepted and a user-added provider, "Mine", after the built-in ones; its template has two
        /// parameters.
        /// </summary>
        internal static void WithMine(AppSettings settings)
        {
            // Setting isAccepted skips the licence page; the provider follows the built-in entries
            // 0 to 11, so it lands at index 12, and SaveSettings writes it to the session's
            // storage.
            settings.isAccepted = true;
            settings.ListProviders.Add(new AppSettings.SearchProvider("Mine", "http://example.com/?q={0}&lang=en", "mi", new Uri("/images/Search-ico.png", UriKind.Relative), true));
            settings.SaveSettings();
        }

        [Fact]
        public void Settings_list_the_providers_and_keep_the_default_and_the_switches()
        {
            string storage = NewStorage();
            // The steps are Settings 1, show 2, select 3, toggle 4, back 5 and show 6; selecting
            // index 2 makes bing the main page's provider.
            string[] steps = Accepted(storage, Settings, "show", "select List_Selected_engine 2", "check ToggleSwitchSuggestions off", "back", "show");

            Assert.Contains("LongList_all_engines\n    0: source /images/providers/wikipedia.png \"Wikipedia\"", steps[2]);
            // The default starts at entry 3, and the next session shows it as 2 with the switch
            // off.
            Assert.Contains("List_Selected_engine selected 3\n    0: \"Wikipedia\"", steps[2]);
            Assert.Contains("ToggleSwitchSuggestions " + Quote(AppResources.SwitchContentOn) + " on", steps[2]);
            Assert.Contains("text_provider \"bing\"", steps[6]);

            string[] next = Run(storage, null, Settings, "show");
            Assert.Contains("List_Selected_engine selected 2", next[2]);
            Assert.Contains("ToggleSwitchSuggestions " + Quote(AppResources.SwitchContentOff) + " off", next[2]);
        }

        [Fact]
        public void Deleting_is_refused_for_a_built_in_provider_and_final_for_a_user_added_one()
        {
            string storage = NewStorage();
            // Entry 3 is built in, so deleting it brings SettingsMsgDefaultProv, which ok
            // dismisses; the user-added entry 12 goes without a question, and the next session no
            // longer lists it.
            string[] steps = Run(storage, WithMine, Settings, "menu LongList_all_engines 3 delete", "ok", "menu LongList_all_engines 12 delete");

            Assert.Contains(AppResources.SettingsMsgDefaultProv, steps[2]);
            string[] next = Run(storage, null, Settings, "show");
            Assert.Contains("3: source /images/providers/google.png \"Google\"", next[2]);
            Assert.DoesNotContain("Mine", next[2]);
        }

        [Fact]
        public void Reset_closes_the_app_and_the_next_start_has_the_built_in_list_and_asks_for_the_licence()
        {
            string storage = NewStorage();
            // Two ok answers follow the reset, and the app has closed after the second one.
            string[] steps = Run(storage, WithMine, Settings, "appbar " + AppResources.SettingsAppBarItemReset, "ok", "ok");

            Assert.Contains("app closed", steps[4]);
            string[] next = Run(storage, null, "tap ButtonAccept", Settings, "show");
            Assert.Contains("LicensePage", next[0]);
            // After the reset the list ends at entry 11 with the built-in providers, and the added
            // one is gone.
            Assert.Contains("11: source /images/providers/wolframalpha.png \"WolframAlpha\"", next[3]);
            Assert.DoesNotContain("Mine", next[3]);
        }

        [Fact]
        public void Added_provider_is_listed_and_its_keyword_searches_it()
        {
            string[] steps = Accepted(NewStorage(), Settings, Add, "type TextBox_Name My Site 2", "type TextBox_string {0}example.com/find?q=",
                "icon TextBox_string", "type TextBox_Keyword ms", Save, "show", "back", "type search_box ms kittens", "key search_box Enter", "show");

            Assert.Contains("page: /SettingsPage.xaml", steps[7]);
            Assert.Contains("12: source /images/Search-ico.png \"MySite\"", steps[8]);
            Assert.Contains("address http://example.com/find?q=kittens", steps[12]);
        }

        [Fact]
        public void Saving_is_refused_without_placeholder_with_a_used_keyword_or_with_a_name_of_no_letters()
        {
            // Three saves, each dismissed with ok: the first lacks {0} (NewProvMessageBox2Txt),
            // the second uses the keyword "g", which is already taken (NewProvMessageBox1Txt), and
            // the third has a name of digits only (SpecialChars). No page change follows, so the
            // editor stays open.
            string[] steps = Accepted(NewStorage(), Settings, Add, "type TextBox_Name Ex", "type TextBox_Keyword ex", "type TextBox_string example.com/find?q=", Save, "ok",
                "type TextBox_string example.com/find?q={0}", "type TextBox_Keyword g", Save, "ok", "type TextBox_Keyword ex", "type TextBox_Name 123", Save, "ok", "show");

            Assert.Contains(AppResources.NewProvMessageBox2Txt, steps[6]);
            Assert.Contains(AppResources.NewProvMessageBox1Txt, steps[10]);
            Assert.Contains(AppResources.SpecialChars, steps[14]);
            Assert.DoesNotContain("page:", string.Concat(steps.Skip(3)));
            Assert.Contains("EditProvider", steps[16]);
        }

        [Fact]
        public void Editing_a_built_in_provider_locks_name_and_template_and_saves_a_new_keyword()
        {
            // Built-in entry 0 opens with name and template read-only and the add-variable button
            // disabled; only the keyword changes, and "wk" then picks wikipedia.
            string[] steps = Accepted(NewStorage(), Settings, "menu LongList_all_engines 0 edit", "show", "type TextBox_Keyword wk", Save, "back", "type search_box wk cats", "show");

            Assert.Contains("TextBox_Name \"Wikipedia\" read-only", steps[3]);
            Assert.Contains("TextBox_string \"https://en.wikipedia.org/w/index.php?search={0}\" read-only", steps[3]);
            Assert.Contains("Button_AddVar disabled", steps[3]);
            Assert.Contains("page: /SettingsPage.xaml", steps[5]);
            Assert.Contains("text_provider \"wikipedia\"", steps[8]);
        }

        [Fact]
        public void Template_from_a_page_is_cut_after_its_query_key_and_handed_back()
        {
            string accept = "appbar " + AppResources.PageCreateProvAccept;
            string[] steps = Accepted(NewStorage(), Settings, Add, "tap Button_AddVar", "show", "type AddressBox example.com/search?q=test", "key AddressBox Enter", "show", accept, "show",
                "tap Button_AddVar", "type AddressBox example.com/about", "key AddressBox Enter", accept, "ok", "show",
                "type AddressBox example.com/find?s=x", accept);

            Assert.Contains("Browser page " + Quote(AppResources.HelpHtml), steps[4]);
            Assert.Contains("AddressBox \"http://example.com/search?q=test\"", steps[7]);
            Assert.Contains("page: /EditProvider.xaml", steps[8]);
            Assert.Contains("TextBox_string \"http://example.com/search?q={0}\"", steps[9]);
            Assert.Contains(AppResources.PageCreateProvMsgBoxText, steps[13]);
            Assert.Contains("CreateProviderPage", steps[15]);
            Assert.Contains("page: /EditProvider.xaml", steps[17]);
        }
    }
}
