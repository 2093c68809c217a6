// Stand-in: the phone's pages and their navigation. PhoneApplicationFrame keeps the back stack; Navigate and GoBack
// run from the dispatcher, as on the phone. "/X.xaml?a=b" creates the x:Class of the embedded X.xaml (a new page each
// forward navigation), sets its NavigationService and NavigationContext, calls OnNavigatedFrom on the old page and
// OnNavigatedTo on the new one, then raises Loaded on the page and its elements and LayoutUpdated on the page.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool CanGoBack
        {
            get { return frame.CanGoBack; }
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }
    }

    public class NavigationContext
    {
        /// <summary>
        /// The address is split on its first '?', the pairs on '&amp;' and each pair on its first '='; the values
        /// are unescaped.
        /// </summary>
        internal NavigationContext(string query)
        {
            foreach (string pair in query.Split('&').Where(p => p.Contains('=')))
                QueryString[pair.Substring(0, pair.IndexOf('='))] = Uri.UnescapeDataString(pair.Substring(pair.IndexOf('=') + 1));
        }

        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }

        public bool IsNavigationInitiator
        {
            // Always true here; the phone gives false when the navigation came from outside the
            // app.
            get { return true; }
        }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}

namespace Microsoft.Phone.Controls
{
    public class OrientationChangedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationPage : ContentControl
    {
        internal Uri Address;
        internal ProgressIndicator Progress;

        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }

        public ApplicationBar ApplicationBar { get; set; }

        public event EventHandler<CancelEventArgs> BackKeyPress;

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
            BackKeyPress?.Invoke(this, e);
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() => Show(Create(source), true));
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack)
                throw new InvalidOperationException("There is no page to go back to.");
            Dispatcher.BeginInvoke(() => Show(backStack.Pop(), false));
        }

        /// <summary>
        /// The hardware back key: false when the app closes, on its first page.
        /// </summary>
        internal bool BackKey()
        {
            var e = new CancelEventArgs();
            ((PhoneApplicationPage)Content).OnBackKeyPress(e);
            if (e.Cancel)
                return true;
            if (!CanGoBack)
                return false;
            GoBack();
            return true;
        }

        PhoneApplicationPage Create(Uri source)
        {
            string address = source.OriginalString;
            int query = address.IndexOf('?');
            Assembly app = Application.Current.GetType().Assembly;
            XElement xaml = XamlBuilder.Read(app, query < 0 ? address : address.Substring(0, query));
            PhoneApplicationPage page;
            try
            {
                page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType((string)xaml.Attribute(XName.Get("Class", XamlBuilder.Xaml))));
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            page.Address = source;
            page.NavigationService = new NavigationService(this);
            page.NavigationContext = new NavigationContext(query < 0 ? string.Empty : address.Substring(query + 1));
            return page;
        }

        void Show(PhoneApplicationPage page, bool forward)
        {
            var old = Content as PhoneApplicationPage;
            var e = new NavigationEventArgs(page.Address);
            if (old != null)
            {
                // No OnNavigatingFrom runs first, so a page cannot cancel leaving, unlike the
                // phone.
                old.OnNavigatedFrom(e);
                if (forward)
                    backStack.Push(old);
                if (old.Tree().Contains(Control.Focused))
                {
                    Control focused = Control.Focused;
                    Control.Focused = null;
                    focused.RaiseFocus(false);
                }
            }
            Content = page;
            Microsoft.Phone.Host.Print("page: " + page.Address.OriginalString);
            page.OnNavigatedTo(e);
            foreach (FrameworkElement element in page.Tree().ToList())
                element.RaiseLoaded();
            page.RaiseLayoutUpdated();
        }
    }
}
