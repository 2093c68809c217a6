/*
 * Wraps the app-wide isolated storage key-value table in typed properties for search preferences,
 * run and rating counters, license and purchase flags, the search provider list and search
 * history. Each getter goes through GetValueOrDefault, which returns the stored value or seeds the
 * missing key with a default in memory. Each setter goes through AddOrUpdateValue and writes the
 * file with SaveSettings only when a change is reported. Twelve built-in providers are built from
 * localized resources in the constructor and serve as the list until one is stored. DefaultIndex
 * selects an entry from that list for the favicon and label properties.
 */
using System.Collections.ObjectModel;
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.Serialization;
using Microsoft.Phone.Info;
using Search_service.Resources;
using Microsoft.Phone.Shell;

namespace Search_service
{
    // Класс параметров приложения и их храниелище
    // доступ к параметрам осуществляется через одноименные свойства;
    public class AppSettings
    {
        // The isolated storage key names of our settings
        // ключ в "карте" параметров для доступа к параметрам запуска
        const string DefaultSearchKeyName = "defaultProv";
        /// <summary>
        /// Each key string is the name under which a value sits in the settings file, so renaming
        /// one leaves earlier saved values unreachable and reads fall back to defaults.
        /// </summary>
        const string ListProvidersKeyName = "Providers";
        const string UseGeolocationKeyName = "UseGeolocation";
        const string UseSearchSuggestionsKeyName = "serachSuggestions";
        const string HistoryKeyName = "historyList";
        const string ClearPrivacyData = "ClearPrivacy";
        const string isJimmyNeedsKeyName = "isJimmyNeeds";
        const string firstRunKeyName = "FirstRun";
        const string _NumOfRuns = "NumberOfRuns";
        const string _isRated = "isRated";
        const string _isAccepted = "isAcceptedLicense";

        // The default value of our settings
        const bool searchSuggestions = true;
        /// <summary>
        /// Zero-based, so 3 selects the fourth built-in entry, the one built from the Provider4
        /// resources.
        /// </summary>
        const int defaultProv = 3;    // индексы с нуля!
        /// <summary>
        /// Static and readonly, so the twelve icon Uris are created once per type from relative
        /// resource paths and shared by every AppSettings instance.
        /// </summary>
        private static readonly Uri defaultUri1 = new Uri(AppResources.Provider1Icon, UriKind.Relative);
        private static readonly Uri defaultUri2 = new Uri(AppResources.Provider2Icon, UriKind.Relative);
        private static readonly Uri defaultUri3 = new Uri(AppResources.Provider3Icon, UriKind.Relative);
        private static readonly Uri defaultUri4 = new Uri(AppResources.Provider4Icon, UriKind.Relative);
        private static readonly Uri defaultUri5 = new Uri(AppResources.Provider5Icon, UriKind.Relative);
        private static readonly Uri defaultUri6 = new Uri(AppResources.Provider6Icon, UriKind.Relative);
        private static readonly Uri defaultUri7 = new Uri(AppResources.Provider7Icon, UriKind.Relative);
        private static readonly Uri defaultUri8 = new Uri(AppResources.Provider8Icon, UriKind.Relative);
        private static readonly Uri defaultUri9 = new Uri(AppResources.Provider9Icon, UriKind.Relative);
        private static readonly Uri defaultUri10 = new Uri(AppResources.Provider10Icon, UriKind.Relative);
        private static readonly Uri defaultUri11 = new Uri(AppResources.Provider11Icon, UriKind.Relative);
        private static readonly Uri defaultUri12 = new Uri(AppResources.Provider12Icon, UriKind.Relative);

        /// <summary>
        /// DataContract lets the settings store serialize providers when the list is saved; only
        /// the DataMember properties are persisted and restored.
        /// </summary>
        [DataContract]
        public class SearchProvider
        {
            [DataMember]
            public string name { get; set; }

            [DataMember]
            public string search_string { get; set; }

            [DataMember]
            public string keyword { get; set; }

            [DataMember]
            public Uri favicon { get; set; }

            [DataMember]
            public bool isUserAdded { get; set; } // добавленный пользователем или заранее созданный

            /// <summary>
            /// The isUserAdding argument fills isUserAdded; every built-in entry passes false.
            /// </summary>
            public SearchProvider(string name, string search_string, string keyword, Uri favicon, bool isUserAdding)
            {
                this.name = name;
                this.search_string = search_string;
                this.keyword = keyword;
                this.favicon = favicon;
                this.isUserAdded = isUserAdding;
            }
        }

        /// <summary>
        /// Fallback provider list; the first read of ListProviders stores this very instance under
        /// the providers key when no list is saved yet.
        /// </summary>
        ObservableCollection<SearchProvider> DefaultProviders;

        // таблица «ключ-значение» в изолированном хранилище для пары параметров запуска
        IsolatedStorageSettings storage_settings;

        //Конструктор класса настроек приложения
        public AppSettings()
        {
        
            // заполнить коллекцию стандартными данными
            ObservableCollection<SearchProvider> DefProviders = new ObservableCollection<SearchProvider>()
         {
            new SearchProvider(AppResources.Provider1Name,
                AppResources.Provider1Uri,
                AppResources.Provider1Key,
                defaultUri1,false),
            new SearchProvider(AppResources.Provider2Name,
                AppResources.Provider2Uri,
                AppResources.Provider2Key,
                defaultUri2,false),
            new SearchProvider(AppResources.Provider3Name,
                AppResources.Provider3Uri,
                AppResources.Provider3Key,
                defaultUri3,false),
            new SearchProvider(AppResources.Provider4Name,
                AppResources.Provider4Uri,
                AppResources.Provider4Key,
                defaultUri4,false),
             new SearchProvider(AppResources.Provider5Name,
                AppResources.Provider5Uri,
                AppResources.Provider5Key,
                defaultUri5,false),
             new SearchProvider(AppResources.Provider6Name,
                AppResources.Provider6Uri,
                AppResources.Provider6Key,
                defaultUri6,false),
             new SearchProvider(AppResources.Provider7Name,
                AppResources.Provider7Uri,
                AppResources.Provider7Key,
                defaultUri7,false),
            new SearchProvider(AppResources.Provider8Name,
                AppResources.Provider8Uri,
                AppResources.Provider8Key,
                defaultUri8,false),
            new SearchProvider(AppResources.Provider9Name,
                AppResources.Provider9Uri,
                AppResources.Provider9Key,
                defaultUri9,false),
             new SearchProvider(AppResources.Provider10Name,
                AppResources.Provider10Uri,
                AppResources.Provider10Key,
                defaultUri10,false),
             new SearchProvider(AppResources.Provider11Name,
                AppResources.Provider11Uri,
                AppResources.Provider11Key,
                defaultUri11,false),
             new SearchProvider(AppResources.Provider12Name,
                AppResources.Provider12Uri,
                AppResources.Provider12Key,
                defaultUri12,false)
         };

            // обновить список доступных провайдеров
            DefaultProviders = new ObservableCollection<SearchProvider>(DefProviders);

            // загрузить хранилище параметров приложения
            storage_settings = IsolatedStorageSettings.ApplicationSettings;
        }

        /// <summary>
        /// Clears every key and writes the cleared settings to the storage file at once, so the
        /// reset survives the restart that follows it.
        /// </summary>
        public void ResetToDefault()
        {
            storage_settings.Clear();
            SaveSettings();
        }

        // Этот метод служит для обновления значения в изолированном хранилище.
        public bool AddOrUpdateValue(string Key, Object value)
        {
            // Stays false only when the key exists and its current object is the one passed in,
            // which is how callers decide whether to save.
            bool valueChanged = false;

            // если такой ключ уже существует, то проверить на предмет, изменилось ли значение в этом ключе.
            if (storage_settings.Contains(Key))
            {
                // The != here is the object operator, so it compares references; handing back the
                // same collection instance counts as unchanged.
                if (storage_settings[Key] != value)
                {
                    storage_settings[Key] = value;  // если значение в ключе изменилось - обновить
                    valueChanged = true;
                }
            }
            else // иначе - создать ключ и записать в него значение
            {
                // Add is used only for a missing key; the Contains check above keeps it from
                // meeting a key that already exists.
                storage_settings.Add(Key, value);
                valueChanged = true;
            }
            return valueChanged;
        }

        //--------- Изменения вносятся в изолированное хранилище только при соответствующей проверке новых значений от старых:
        public T GetValueOrDefault<T>(string Key, T defaultValue)
        {
            // Generic so each property reads its own type; a stored value of another type makes
            // the cast throw InvalidCastException.
            T value;

            // если ключ существует - вернуть значение;  иначе создать новый ключ
            if (storage_settings.Contains(Key))
            {
                value = (T)storage_settings[Key];
            }
            else
            {
                value = defaultValue;
                // Seeds the missing key so later reads return this same default object, but
                // nothing is written to the file until SaveSettings runs.
                AddOrUpdateValue(Key, defaultValue);
            }

            return value;
        }

        // сохранить параметры
        public void SaveSettings()
        {
            // Writes every key in the table, including defaults that getters seeded without
            // saving.
            storage_settings.Save();
        }

        // разрешение на исползование предложений при поиске
        public bool Checkbox_suggestions
        {
            get
            {
                // Search suggestions are on unless the user has turned them off.
                return GetValueOrDefault<bool>(UseSearchSuggestionsKeyName, searchSuggestions);
            }
            set
            {
                if (AddOrUpdateValue(UseSearchSuggestionsKeyName, value))
                {
                    SaveSettings();
                }
            }
        }

        // счётчик запусков
        public int NumberOfRuns
        {
            get
            {
                // Starts at 0; RunReview on the About page asks for a rating once this reaches 10
                // and sets it back to 0 when declined.
                return GetValueOrDefault<int>(_NumOfRuns, 0);
            }
            set
            {
                if (AddOrUpdateValue(_NumOfRuns, value))
                {
                    SaveSettings();
                }
            }
        }

        // разрешение на проверку оценок
        public bool isRated
        {
            get
            {
                // Stays false until the review screen is opened from the About page.
                return GetValueOrDefault<bool>(_isRated, false);
            }
            set
            {
                if (AddOrUpdateValue(_isRated, value))
                {
                    SaveSettings();
                }
            }
        }

        // проверка заключения соглашения об использовании
        public bool isAccepted
        {
            get
            {
                // Defaults to false, so the license counts as not accepted until this flag is set.
                return GetValueOrDefault<bool>(_isAccepted, false);
            }
            set
            {
                if (AddOrUpdateValue(_isAccepted, value))
                {
                    SaveSettings();
                }
            }
        }

        // очищать данные о поисках
        public bool isClearPrivacyData
        {
            get
            {
                // Clearing of search data defaults to on.
                return GetValueOrDefault<bool>(ClearPrivacyData, true);
            }
            set
            {
                if (AddOrUpdateValue(ClearPrivacyData, value))
                {
                    SaveSettings();
                }
            }
        }

        // Нужно ли обновить в UI плитку с Эльфом
        public bool isJimmyNeed
        {
            get
            {
                // Defaults to true, so the product counts as unpaid until the store check on the
                // About page finds an active license.
                return GetValueOrDefault<bool>(isJimmyNeedsKeyName, true);
            }
            set
            {
                if (AddOrUpdateValue(isJimmyNeedsKeyName, value))
                {
                    SaveSettings();
                }
            }
        }

        // проверка первого запуска приложения
        public bool isFirstRun
        {
                get
            {
                    // Reads true until something sets it to false; the first read also seeds the
                    // key with true.
                    return GetValueOrDefault<bool>(firstRunKeyName, true);
            }
            set
            {
                if (AddOrUpdateValue(firstRunKeyName, value))
                    {
                        SaveSettings();
                    }
                }
        }

        // список доступных вариантов поиска
        public ObservableCollection<SearchProvider> ListProviders
        {
            get
            {
                // Returns the stored collection itself, so changes made to it in place live in
                // memory until a save; the setter reports no change when the same instance is
                // passed back.
                return GetValueOrDefault<ObservableCollection<SearchProvider>>(ListProvidersKeyName, DefaultProviders);
            }
            set
            {
                if (AddOrUpdateValue(ListProvidersKeyName, value))
                {
                    SaveSettings();
                }
            }
        }


        // --------- история 
        [DataContract]
        public class HistoryItem
        {
            [DataMember]
            public string name { get; set; }

            [DataMember]
            public Uri uri { get; set; }

            public HistoryItem(string name, Uri uri)
            {
                this.name = name;
                this.uri = uri;
            }
        }

        // коллекция пар "запрос-адрес"
        public ObservableCollection<HistoryItem> HistoryUriList
        {
            get
            {
                // The new empty collection is kept by GetValueOrDefault, so later reads return
                // that same instance rather than a fresh one.
                return GetValueOrDefault<ObservableCollection<HistoryItem>>(HistoryKeyName, new ObservableCollection<HistoryItem>());
            }
        }

        // Добавление запроса в историю - для плечевого списка
        public void AddToHistoryList(Uri uri, string name)
        {
            // взять текущий список и добавить новый элемент
            ObservableCollection<HistoryItem> items = HistoryUriList;

            // добавить в список новый элемент
            items.Insert(0,  new HistoryItem(name, uri));

            // обновить историю в хранилище
            // Saved every time: items is the stored list itself, so AddOrUpdateValue reports no
            // change.
            AddOrUpdateValue(HistoryKeyName, items);
            // Insert at index 0 keeps the newest query first; the same query can appear more than
            // once.
            SaveSettings();
        }

        // доступ к параметрам запуска
        // выбор поисковой системы по индексу в списке
        public int DefaultIndex
        {
            get
            {
                // Index into ListProviders; the default 3 picks the fourth entry.
                return GetValueOrDefault<int>(DefaultSearchKeyName, defaultProv);
            }
            set
            {
                if (AddOrUpdateValue(DefaultSearchKeyName, value))
                {
                    SaveSettings();
                }
            }
        }

        // использовать ли геопозицию для поиска
        public Boolean UseGeoSvc
        {
            get
            {
                // Geolocation for search defaults to on.
                return GetValueOrDefault<bool>(UseGeolocationKeyName, true);
            }
            set
            {
                if (AddOrUpdateValue(UseGeolocationKeyName, value))
                {
                    SaveSettings();
                }
            }
        }

        /// <summary>
        /// Takes the favicon of the entry at DefaultIndex; with the built-in list and index 3 that
        /// is the Uri made from Provider4Icon, and an index past the end of the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Uri GetDefaultFaviconUri
        { get { return GetValueOrDefault<ObservableCollection<SearchProvider>>(ListProvidersKeyName, DefaultProviders)[DefaultIndex].favicon; } }

        /// <summary>
        /// Same lookup as the favicon, returning the provider's name lowercased with ToLower, which
        /// uses the current culture.
        /// </summary>
        public string DefaultProviderLabel
        { get { return GetValueOrDefault<ObservableCollection<SearchProvider>>(ListProvidersKeyName, DefaultProviders)[DefaultIndex].name.ToLower(); } }
    }
}
