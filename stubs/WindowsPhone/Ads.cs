// Stand-in for the ad service (GoogleAds): a blank banner; LoadAd raises ReceivedAd later, from the dispatcher.
using System;
using System.Windows;

namespace GoogleAds
{
    public enum AdFormats { Banner, SmartBanner }

    public class AdRequest
    {
    }

    public class AdEventArgs : EventArgs
    {
    }

    public class AdView : FrameworkElement
    {
        public AdFormats Format { get; set; }

        public string AdUnitID { get; set; }

        public event EventHandler<AdEventArgs> ReceivedAd;

        public void LoadAd(AdRequest request)
        {
            Dispatcher.BeginInvoke(() => ReceivedAd?.Invoke(this, new AdEventArgs()));
        }
    }
}
