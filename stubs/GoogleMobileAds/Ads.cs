// Stand-in for Google Mobile Ads: ads load on the next frame (or fail when AdsStandIn.NoFill was set at the request) and Show raises a real ad's events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class AdsStandIn
    {
        public static bool NoFill;
        public static bool CloseNextVideoEarly;

        internal static void Raise<T>(EventHandler<T> handler, object sender, T args)
        {
            if (handler != null)
            {
                StandInCall.Run(() => handler(sender, args));
            }
        }

        // As the SDK does, the result of a request arrives on a later frame.
        internal static void Load(object sender, Action<bool> done, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            bool fill = !NoFill;
            Engine.nextFrame.Add(() =>
            {
                done(fill);
                if (fill)
                {
                    Raise(loaded, sender, EventArgs.Empty);
                    return;
                }
                Raise(failed, sender, new AdFailedToLoadEventArgs());
            });
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }
    public class Reward : EventArgs { }
    public enum Gender { Unknown }
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        private readonly List<string> targeting = new List<string>();

        public class Builder
        {
            private readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId) => Add("testDevice", deviceId);
            public Builder AddKeyword(string keyword) => Add("keyword", keyword);
            public Builder SetGender(Gender gender) => Add("gender", gender);
            public Builder SetBirthday(DateTime birthday) => Add("birthday", birthday.ToString("yyyy-MM-dd"));
            public Builder TagForChildDirectedTreatment(bool tag) => Add("childDirected", tag);
            public Builder AddExtra(string key, string value) => Add(key, value);
            public AdRequest Build() => request;

            private Builder Add(string key, object value)
            {
                request.targeting.Add(key + "=" + value);
                return this;
            }
        }
    }

    public class BannerView
    {
        private bool loaded, hidden;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// The ad unit, size and position are ignored: no ad network is asked, and whether a
        /// request fills depends only on AdsStandIn.NoFill.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        // Stand-in: whether the banner is on screen (a loaded banner shows until hidden).
        public bool Visible => loaded && !hidden;

        public void LoadAd(AdRequest request)
        {
            AdsStandIn.Load(this, fill => loaded = fill, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Show() => hidden = false;
        public void Hide() => hidden = true;
        public void Destroy() => loaded = false;
    }

    public class InterstitialAd
    {
        private bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            AdsStandIn.Load(this, fill => loaded = fill, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        /// <summary>
        /// A real interstitial stays on screen until the user dismisses it. Here Show raises
        /// OnAdOpening and OnAdClosed back to back and never raises OnAdLeavingApplication.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Console.WriteLine("[Ads] Interstitial shown");
            AdsStandIn.Raise(OnAdOpening, this, EventArgs.Empty);
            AdsStandIn.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        private bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        private RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdsStandIn.Load(this, fill => loaded = fill, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded() => loaded;

        /// <summary>
        /// No video plays. OnAdRewarded and OnAdClosed follow OnAdOpening and OnAdStarted within
        /// this call, and OnAdLeavingApplication is never raised.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            bool early = AdsStandIn.CloseNextVideoEarly;
            AdsStandIn.CloseNextVideoEarly = false;
            Console.WriteLine(early ? "[Ads] Rewarded video closed early" : "[Ads] Rewarded video watched");
            AdsStandIn.Raise(OnAdOpening, this, EventArgs.Empty);
            AdsStandIn.Raise(OnAdStarted, this, EventArgs.Empty);
            if (!early)
            {
                AdsStandIn.Raise(OnAdRewarded, this, new Reward());
            }
            AdsStandIn.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }
}
