// Stand-in: the phone's shell (app bar, system tray, progress indicator, application service), its message box and
// clipboard, and the tasks that leave the app. The phone prints what the user would see.
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Phone;
using Microsoft.Phone.Controls;

namespace Microsoft.Phone.Shell
{
    public enum ApplicationBarMode { Default, Minimized }

    public class ApplicationBar
    {
        public ApplicationBarMode Mode { get; set; }
        public double Opacity { get; set; }
        public bool IsMenuEnabled { get; set; }
        public bool IsVisible { get; set; }
        public IList<ApplicationBarMenuItem> Buttons { get; } = new List<ApplicationBarMenuItem>();
        public IList<ApplicationBarMenuItem> MenuItems { get; } = new List<ApplicationBarMenuItem>();
    }

    public class ApplicationBarMenuItem
    {
        public ApplicationBarMenuItem()
        {
        }

        public ApplicationBarMenuItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public event EventHandler Click;

        internal void Press()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public ApplicationBarIconButton(Uri iconUri)
        {
            IconUri = iconUri;
        }

        public Uri IconUri { get; set; }
    }

    public class ProgressIndicator
    {
        public bool IsIndeterminate { get; set; }
        public bool IsVisible { get; set; }
        public string Text { get; set; }
    }

    public static class SystemTray
    {
        /// <summary>
        /// The stand-in draws no tray.
        /// </summary>
        public static void SetIsVisible(DependencyObject element, bool isVisible)
        {
        }

        public static void SetProgressIndicator(DependencyObject element, ProgressIndicator progressIndicator)
        {
            ((PhoneApplicationPage)element).Progress = progressIndicator;
            if (progressIndicator != null && progressIndicator.IsVisible)
                Host.Print("progress: " + progressIndicator.Text);
        }
    }

    /// <summary>
    /// Current is the one App.xaml declares.
    /// </summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();
    }
}

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        /// <summary>
        /// Prints the address instead of opening the phone's browser and leaving the app.
        /// </summary>
        public void Show()
        {
            Host.Print("system browser: " + Uri);
        }
    }

    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Host.Print("review page opened");
        }
    }
}

namespace System.Windows
{
    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    /// <summary>
    /// The phone prints the box; its answer comes from the phone, ok or cancel.
    /// </summary>
    public static class MessageBox
    {
        internal static Func<MessageBoxButton, MessageBoxResult> Answer = button => MessageBoxResult.OK;

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Host.Print("message box: " + caption + ": " + messageBoxText + (button == MessageBoxButton.OK ? " [ok]" : " [ok] [cancel]"));
            return Answer(button);
        }
    }

    public static class Clipboard
    {
        /// <summary>
        /// Only prints the text; the phone puts it on the clipboard.
        /// </summary>
        public static void SetText(string text)
        {
            Host.Print("clipboard: " + text);
        }
    }
}
