// The maker's library (MTProtocol): CStaticData, fixed game numbers.
namespace MTProtocol
{
    public class CStaticData
    {
        // How many level results pass between two interstitial ads.
        public static int GetAdInteralTime()
        {
            return 3;
        }
    }
}
