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

        // As in the plugin: a purchase for a sku. The store's paid purchases are made with it; one made
        // anywhere else is not paid, and consumeProduct refuses it.
        public static Purchase CreateFromSku(string sku)
        {
            return new Purchase(sku);
        }
    }
}
