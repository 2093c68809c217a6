/*
 * Creates the application object by loading App.xaml once, then makes the single
 * PhoneApplicationFrame that every page is shown in and sets it as the visual root.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Microsoft.Phone.Controls;

namespace Search_service
{
    public partial class App : Application
    {
        /// <summary>
        /// The frame the app's pages are shown in.
        /// </summary>
        public static PhoneApplicationFrame RootFrame { get; private set; }

        private bool _contentLoaded;

        public App()
        {
            InitializeComponent();
            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }

        [DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/Search_service;component/App.xaml", UriKind.Relative));
        }
    }
}
