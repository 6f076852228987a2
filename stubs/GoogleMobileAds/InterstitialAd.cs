// Stand-in for the Google Mobile Ads Unity plugin: InterstitialAd (no network; loads one frame later, a show closes one frame later).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private string m_ad_unit_id;
        private bool m_loaded = false;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public InterstitialAd(string adUnitId)
        {
            m_ad_unit_id = adUnitId;
            Debug.Log("[AdMob] new interstitial " + m_ad_unit_id);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[AdMob] interstitial load " + m_ad_unit_id);
            AdFrameRunner.NextFrame(() =>
            {
                m_loaded = true;
                Debug.Log("[AdMob] interstitial loaded " + m_ad_unit_id);
                if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return m_loaded;
        }

        // Opens now and closes on the next frame; the ad is used up until the next load.
        public void Show()
        {
            if (!m_loaded) return;
            m_loaded = false;
            Debug.Log("[AdMob] interstitial show " + m_ad_unit_id);
            if (AdOpened != null) AdOpened(this, EventArgs.Empty);
            AdFrameRunner.NextFrame(() =>
            {
                Debug.Log("[AdMob] interstitial closed " + m_ad_unit_id);
                if (AdClosing != null) AdClosing(this, EventArgs.Empty);
                if (AdClosed != null) AdClosed(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            Debug.Log("[AdMob] interstitial destroy " + m_ad_unit_id);
        }
    }
}
