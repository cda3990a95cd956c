// Plain stand-in for the Google Mobile Ads SDK: no ad network is reached. A load succeeds when the
// ad unit id is set and fails when it is empty; what is shown or hidden is written to the console.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    public static class AdConsole
    {
        public static void Write(string what) => Console.WriteLine("AdMob: " + what);
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        internal string testDevice;

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.testDevice = deviceId;
                return this;
            }

            public AdRequest Build() => request;
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// The adSize argument is ignored in this stub.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        /// <summary>
        /// The load finishes inside this call, so OnAdLoaded or OnAdFailedToLoad fires before
        /// LoadAd returns. The real SDK raises these events later, once the network answers.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                AdConsole.Write("banner failed to load: no ad unit id");
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
                return;
            }
            AdConsole.Write($"banner {adUnitId} shown at the {position} (test device {request.testDevice})");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Hide() => AdConsole.Write("banner hidden");

        public void Destroy() => AdConsole.Write("banner destroyed");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = !string.IsNullOrEmpty(adUnitId);

        public bool IsLoaded() => loaded;

        public void Destroy() => loaded = false;
    }
}
