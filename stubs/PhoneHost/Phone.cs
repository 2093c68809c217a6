// The phone stand-in: starts the app as the phone does and takes a user's touches as typed commands, one a line (see
// README). After each command it runs the app until it is idle and prints what happened: pages, message boxes,
// tasks, vibrations, the clipboard, the app closing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using GoogleAds;
using Microsoft.Devices;
using Microsoft.Phone;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Search_service;

namespace PhoneHost
{
    public class Phone
    {
        readonly TextReader input;
        readonly TextWriter output;
        readonly bool echo;
        readonly string folder;

        /// <summary>
        /// A new run of the app on the given storage folder; commands and message box answers come from the input.
        /// </summary>
        public Phone(string storage, TextReader input, TextWriter output, bool echo)
        {
            this.input = input;
            this.output = output;
            this.echo = echo;
            folder = Directory.GetCurrentDirectory();
            Host.Out = output;
            Host.NewRun(Path.GetFullPath(storage));
            MessageBox.Answer = Answer;
        }

        public bool Closed { get; private set; }

        PhoneApplicationFrame Frame
        {
            get { return (PhoneApplicationFrame)Application.Current.RootVisual; }
        }

        PhoneApplicationPage Page
        {
            get { return (PhoneApplicationPage)Frame.Content; }
        }

        /// <summary>
        /// Starts the app in its own folder and opens the manifest's first page.
        /// </summary>
        public void Start()
        {
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(App).Assembly.Location));
            Do(() =>
            {
                new App();
                string first = (string)XDocument.Load("WMAppManifest.xml").Descendants("DefaultTask").First().Attribute("NavigationPage");
                Frame.Navigate(new Uri("/" + first, UriKind.Relative));
            });
        }

        public void RunAll()
        {
            string line;
            while (!Closed && (line = input.ReadLine()) != null)
                Run(line);
            // The end of the input puts the app away, and the phone saves its settings then, as on leaving it.
            if (!Closed)
                IsolatedStorageSettings.ApplicationSettings.Save();
        }

        public void Run(string line)
        {
            if (echo)
                output.WriteLine("> " + line);
            Do(() => Command(line.TrimStart().TrimEnd('\r')));
        }

        void Do(Action action)
        {
            try
            {
                Dispatcher.Current.Run(action);
            }
            catch (Refused e)
            {
                output.WriteLine(e.Message);
            }
            catch (AppClosed)
            {
                Close();
            }
            catch (Exception e)
            {
                output.WriteLine("app crashed: " + e.GetType().Name + ": " + e.Message);
                Closed = true;
            }
        }

        void Close()
        {
            output.WriteLine("app closed");
            Closed = true;
        }

        MessageBoxResult Answer(MessageBoxButton button)
        {
            string line = input.ReadLine();
            if (echo && line != null)
                output.WriteLine("> " + line);
            if (line == null)
                return button == MessageBoxButton.OK ? MessageBoxResult.OK : MessageBoxResult.Cancel;
            return line.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }

        // How many words each command needs at least.
        static readonly Dictionary<string, int> Words = new Dictionary<string, int>
        {
            { "type", 2 }, { "key", 3 }, { "tap", 2 }, { "icon", 2 }, { "item", 3 }, { "select", 3 }, { "menu", 3 }, { "check", 3 }, { "appbar", 2 }, { "link", 2 }, { "camera", 2 }
        };

        void Command(string line)
        {
            string[] words = line.Split(' ');
            int needed;
            if (Words.TryGetValue(words[0], out needed) && words.Length < needed)
                throw new Refused("too few words for " + words[0] + " (see README)");
            string rest = words.Length > 2 ? line.Substring(words[0].Length + words[1].Length + 2) : string.Empty;
            switch (words[0])
            {
                case "":
                    break;
                case "show":
                    Show();
                    break;
                case "type":
                    var box = Find<TextBox>(words[1]);
                    if (box.IsReadOnly)
                        throw new Refused(words[1] + " is read-only");
                    box.Focus();
                    // The whole text is set at once and only one key event, for A, is raised. On
                    // the phone, the keyboard raises a key event and a text change for every
                    // character typed.
                    box.Text = rest;
                    box.SelectionStart = rest.Length;
                    box.RaiseKey(Key.A);
                    break;
                case "key":
                    Key key;
                    if (!Enum.TryParse(words.Last(), true, out key))
                        throw new Refused("no key " + words.Last());
                    Find<UIElement>(words[1]).RaiseKey(key);
                    break;
                case "tap":
                    Tap(Find<FrameworkElement>(words[1]));
                    break;
                case "icon":
                    Find<PhoneTextBox>(words[1]).TapIcon();
                    break;
                case "item":
                    Tap(Item(words[1], words[2]).Tree().FirstOrDefault(e => e.HasTap) ?? throw new Refused(words[1] + "'s items can't be tapped"));
                    break;
                case "select":
                    var list = Find<ItemsControl>(words[1]);
                    int index = Index(list, words[2]);
                    if (list is ListPicker picker)
                        picker.SelectedIndex = index;
                    else if (list is LongListMultiSelector multi)
                        multi.SelectedItems.Add(list.ItemsSource[index]);
                    else
                        throw new Refused(words[1] + "'s items can't be selected");
                    break;
                case "menu":
                    bool isItem = words.Length > 3 && int.TryParse(words[2], out _);
                    FrameworkElement held = isItem ? Item(words[1], words[2]) : Find<FrameworkElement>(words[1]);
                    string header = isItem ? rest.Substring(words[2].Length + 1) : rest;
                    ContextMenu menu = held.Tree().Select(e => e.Menu).FirstOrDefault(m => m != null) ?? throw new Refused("no menu on " + words[1]);
                    (menu.Items.FirstOrDefault(i => header.Equals(i.Header)) ?? throw new Refused("no menu entry " + header)).RaiseClick();
                    break;
                case "check":
                    Find<ToggleSwitch>(words[1]).IsChecked = words[2] == "on";
                    break;
                case "appbar":
                    string text = line.Substring(words[0].Length + 1);
                    ApplicationBar bar = Page.ApplicationBar;
                    (bar?.Buttons.Concat(bar.MenuItems).FirstOrDefault(b => b.Text == text) ?? throw new Refused("no app bar entry " + text)).Press();
                    break;
                case "link":
                    (Page.Tree().OfType<WebBrowser>().FirstOrDefault() ?? throw new Refused("no browser on this page")).Navigate(new Uri(words[1], UriKind.RelativeOrAbsolute));
                    break;
                case "camera":
                    string picture = Path.Combine(folder, line.Substring(words[0].Length + 1));
                    PhotoCamera.Picture = File.Exists(picture) ? picture : throw new Refused("no picture " + picture);
                    break;
                case "shutter":
                    CameraButtons.HalfPress();
                    break;
                case "back":
                    if (!Frame.BackKey())
                    {
                        // Leaving the app from its first page saves its settings, as the phone does.
                        IsolatedStorageSettings.ApplicationSettings.Save();
                        throw new AppClosed();
                    }
                    break;
                default:
                    throw new Refused("unknown command " + words[0]);
            }
        }

        T Find<T>(string name) where T : class
        {
            return Page.Tree().FirstOrDefault(e => e.Name == name || e.Handlers.Contains(name)) as T ?? throw new Refused("no " + typeof(T).Name + " " + name + " on this page");
        }

        FrameworkElement Item(string name, string index)
        {
            var list = Find<ItemsControl>(name);
            return list.Visuals[Index(list, index)] ?? new FrameworkElement();
        }

        static int Index(ItemsControl list, string index)
        {
            int i;
            if (!int.TryParse(index, out i) || i < 0 || i >= list.Visuals.Count)
                throw new Refused((list.Name ?? list.Handlers.FirstOrDefault()) + " has no item " + index);
            return i;
        }

        /// <summary>
        /// A tap focuses a control; a button is clicked and a toggle switch flips.
        /// </summary>
        static void Tap(FrameworkElement element)
        {
            if (element is Control control)
            {
                if (!control.IsEnabled)
                    throw new Refused((element.Name ?? element.Handlers.First()) + " is disabled");
                control.Focus();
            }
            element.RaiseTap();
            if (element is Button button)
                button.RaiseClick();
            if (element is ToggleSwitch toggle)
                toggle.IsChecked = toggle.IsChecked != true;
        }

        void Show()
        {
            output.WriteLine(Page.GetType().Name + " " + Page.Address.OriginalString);
            foreach (FrameworkElement kid in Page.Kids)
                Show(kid);
            if (Page.Progress != null && Page.Progress.IsVisible)
                output.WriteLine("  progress: " + Page.Progress.Text);
            ApplicationBar bar = Page.ApplicationBar;
            if (bar != null)
                output.WriteLine("  app bar: " + string.Join(" | ", bar.Buttons.Concat(bar.MenuItems).Select(b => b.Text)));
        }

        /// <summary>
        /// Each named or handled element (and the banner and browser) with its state; a list with its items.
        /// </summary>
        void Show(FrameworkElement element)
        {
            string name = element.Name ?? element.Handlers.FirstOrDefault();
            if (name != null || element is AdView || element is WebBrowser)
                output.WriteLine("  " + element.GetType().Name + " " + name + Describe(element));
            if (element is ItemsControl list)
            {
                for (int i = 0; i < list.Visuals.Count; i++)
                    output.WriteLine("    " + i + ": " + ItemText(list, i));
                return;
            }
            foreach (FrameworkElement kid in element.Kids)
                Show(kid);
        }

        static string Describe(FrameworkElement element)
        {
            var parts = new List<string>();
            switch (element)
            {
                case TextBlock block:
                    parts.Add(Quote(block.Text));
                    break;
                case TextBox box:
                    parts.Add(Quote(box.Text));
                    if (box.IsReadOnly)
                        parts.Add("read-only");
                    break;
                case ToggleSwitch toggle:
                    parts.Add(Quote(toggle.Content));
                    parts.Add(toggle.IsChecked == true ? "on" : "off");
                    break;
                case ContentControl control:
                    if (control.Content != null)
                        parts.Add(Quote(control.Content));
                    break;
                case Image image:
                    parts.Add(Source(image));
                    break;
                case WebBrowser browser:
                    parts.Add(browser.Source != null ? "address " + browser.Source.AbsoluteUri : "page " + Quote(browser.SaveToString()));
                    break;
                case ListPicker picker:
                    parts.Add("selected " + picker.SelectedIndex);
                    break;
            }
            if (element.Visibility == Visibility.Collapsed)
                parts.Add("collapsed");
            if (element is Control c && !c.IsEnabled)
                parts.Add("disabled");
            return parts.Count == 0 ? string.Empty : " " + string.Join(" ", parts);
        }

        static string ItemText(ItemsControl list, int index)
        {
            FrameworkElement visual = list.Visuals[index];
            if (visual != null)
                return string.Join(" ", visual.Tree().Select(e => e is TextBlock t ? Quote(t.Text) : e is Image i ? Source(i) : null).Where(s => s != null));
            object item = list.ItemsSource[index];
            return Quote(list.DisplayMemberPath == null ? item : item.GetType().GetProperty(list.DisplayMemberPath).GetValue(item));
        }

        static string Source(Image image)
        {
            return "source " + (image.Source as BitmapImage)?.UriSource;
        }

        static string Quote(object value)
        {
            return "\"" + value + "\"";
        }

        /// <summary>
        /// A command the phone can't carry out on this page: it is refused and the app goes on.
        /// </summary>
        class Refused : Exception
        {
            public Refused(string message) : base(message)
            {
            }
        }
    }
}
