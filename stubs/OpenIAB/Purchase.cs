// Stand-in for the OpenIAB Unity plugin: OnePF.Purchase.
namespace OnePF
{
    public class Purchase
    {
        public string Sku { get; private set; }

        private Purchase(string sku)
        {
            Sku = sku;
        }

        // As in the plugin: a purchase made by hand for a sku (never a paid one).
        public static Purchase CreateFromSku(string sku)
        {
            return new Purchase(sku);
        }
    }
}
