// Stand-in: the phone's controls and the Windows Phone Toolkit's, as the app uses them. WebBrowser is a renderer
// stand-in: it fetches and draws nothing, but raises its navigation events in the phone's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class LongListSelector : ItemsControl
    {
    }

    /// <summary>
    /// An item removed from ItemsSource leaves SelectedItems too.
    /// </summary>
    public class LongListMultiSelector : ItemsControl
    {
        public IList SelectedItems { get; } = new List<object>();

        internal override void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.ItemsChanged(sender, e);
            foreach (object item in SelectedItems.Cast<object>().ToList())
                if (ItemsSource == null || !ItemsSource.Contains(item))
                    SelectedItems.Remove(item);
        }
    }

    public class ListPicker : ItemsControl
    {
        int selectedIndex = -1;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value)
                    return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }

    public class ToggleSwitch : ContentControl
    {
        bool? isChecked;

        /// <summary>
        /// Unset until the app sets it; each change raises Checked or Unchecked.
        /// </summary>
        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                (value == true ? Checked : Unchecked)?.Invoke(this, new RoutedEventArgs());
            }
        }

        public event EventHandler<RoutedEventArgs> Checked;
        public event EventHandler<RoutedEventArgs> Unchecked;
    }

    public class PhoneTextBox : TextBox
    {
        public ImageSource ActionIcon { get; set; }

        public event EventHandler ActionIconTapped;

        internal void TapIcon()
        {
            ActionIconTapped?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ContextMenu : FrameworkElement
    {
        public IList<MenuItem> Items { get; } = new List<MenuItem>();
    }

    public class MenuItem : Control
    {
        public object Header { get; set; }

        public event EventHandler<RoutedEventArgs> Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public static class ContextMenuService
    {
        /// <summary>
        /// The menu's items take their DataContext from the element it is held on.
        /// </summary>
        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            ((FrameworkElement)element).Menu = value;
            value.Parent = (FrameworkElement)element;
        }
    }

    public class NavigatingEventArgs : EventArgs
    {
        internal NavigatingEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }

        public bool Cancel { get; set; }
    }

    public class WebBrowser : Control
    {
        readonly Stack<Uri> history = new Stack<Uri>();
        string html;

        public Uri Source { get; private set; }

        public bool IsScriptEnabled { get; set; }

        public bool CanGoBack
        {
            get { return history.Count > 0; }
        }

        public event EventHandler<NavigatingEventArgs> Navigating;
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationEventArgs> LoadCompleted;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// A malformed or non-http(s) address fails; otherwise Navigating may cancel, then the page is shown.
        /// </summary>
        public void Navigate(Uri uri)
        {
            if (uri == null || !uri.IsAbsoluteUri || uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return;
            }
            var e = new NavigatingEventArgs(uri);
            Navigating?.Invoke(this, e);
            if (e.Cancel)
                return;
            if (Source != null)
                history.Push(Source);
            Show(uri);
        }

        public void GoBack()
        {
            Show(history.Pop());
        }

        void Show(Uri uri)
        {
            Source = uri;
            html = null;
            Navigated?.Invoke(this, new NavigationEventArgs(uri));
            Dispatcher.BeginInvoke(() => LoadCompleted?.Invoke(this, new NavigationEventArgs(uri)));
        }

        public void NavigateToString(string html)
        {
            this.html = html;
            Dispatcher.BeginInvoke(() => LoadCompleted?.Invoke(this, new NavigationEventArgs(null)));
        }

        /// <summary>
        /// The html given to NavigateToString; a page from the web is never fetched, so it has none.
        /// </summary>
        public string SaveToString()
        {
            return html ?? string.Empty;
        }

        public Task ClearCookiesAsync()
        {
            return Task.CompletedTask;
        }

        public Task ClearInternetCacheAsync()
        {
            return Task.CompletedTask;
        }
    }
}
