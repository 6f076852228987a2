// Stand-in for the Google Mobile Ads Unity plugin: AdRequest and its Builder, AdSize, AdPosition, AdFailedToLoadEventArgs.
using System;

namespace GoogleMobileAds.Api
{
    // No ads are fetched, so a request carries nothing; test devices are accepted and ignored.
    public class AdRequest
    {
        public class Builder
        {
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
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        private string m_name;

        private AdSize(string name)
        {
            m_name = name;
        }

        public override string ToString()
        {
            return m_name;
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
