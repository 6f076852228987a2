// The maker's library (MTProtocol): COpenIAB, the shop's calls into the OpenIAB store plugin.
namespace MTProtocol
{
    public class COpenIAB
    {
        public static void Buy(string sku)
        {
            OpenIAB.purchaseProduct(sku);
        }

        public static void Consume(OnePF.Purchase purchase)
        {
            OpenIAB.consumeProduct(purchase);
        }
    }
}
