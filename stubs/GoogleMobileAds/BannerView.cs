// Stand-in for the Google Mobile Ads Unity plugin: BannerView (no network; a load succeeds one frame later).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private string m_ad_unit_id;
        private AdSize m_size;
        private AdPosition m_position;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_ad_unit_id = adUnitId;
            m_size = adSize;
            m_position = position;
            Debug.Log("[AdMob] new banner " + m_ad_unit_id + " " + m_size + " " + m_position);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[AdMob] banner load " + m_ad_unit_id);
            AdFrameRunner.NextFrame(() =>
            {
                Debug.Log("[AdMob] banner loaded " + m_ad_unit_id);
                if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            Debug.Log("[AdMob] banner show " + m_ad_unit_id);
        }

        public void Hide()
        {
            Debug.Log("[AdMob] banner hide " + m_ad_unit_id);
        }

        public void Destroy()
        {
            Debug.Log("[AdMob] banner destroy " + m_ad_unit_id);
        }
    }
}
