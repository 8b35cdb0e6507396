// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), an ad service that can't be
// reached here: no ad network is asked, every ad loads at once, and what would be shown is logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is ignored, while the Google Mobile Ads plug-in would mark that device
            /// to receive test ads.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[ads] banner " + adUnitId + " shown at the bottom");
        }

        public void Show()
        {
            Debug.Log("[ads] banner " + adUnitId + " shown");
        }

        public void Hide()
        {
            Debug.Log("[ads] banner " + adUnitId + " hidden");
        }

        public void Destroy()
        {
            Debug.Log("[ads] banner " + adUnitId + " removed");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        // Never raised: every ad loads.
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// The ad counts as loaded at once, while the plug-in loads it asynchronously.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("[ads] interstitial " + adUnitId + " shown");
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>
        /// OnAdLoaded runs before LoadAd returns, while the plug-in loads over the network and
        /// raises it later.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // The video plays to its end at once.
        public void Show()
        {
            loaded = false;
            Debug.Log("[ads] rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
