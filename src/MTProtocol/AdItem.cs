// The maker's library (MTProtocol): AdItem, one cross-promotion app as CAdData reads it from ad_json.
namespace MTProtocol
{
    public class AdItem
    {
        public int m_icon_id;
        public string m_icon_url;
        public int m_full_id;
        public string m_full_url;
        public bool m_show_full;
        public string m_name;
        public int m_order;
        public string m_download_url;
        public int m_recommend_times;   // how many times it has been shown
    }
}
