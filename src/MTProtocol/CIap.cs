// The maker's library (MTProtocol): CIap and IapProduct, the shop's coin packs and props read from config/iap.json.
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace MTProtocol
{
    public struct IapProduct
    {
        public string m_product_id;     // the store sku
        public int m_type;              // a PropType value; 0 a coin pack
        public int m_price;             // coin packs: dollars; props: coins
        public int m_buy_num;           // coins or props bought
    }

    /// <summary>
    /// config/iap.json holds {"products":[{"id","type","price","buy_num"}, ...]}. Each call reads it
    /// again and returns a new list.
    /// </summary>
    public class CIap
    {
        // The coin packs (type 0), bought through the store.
        public static List<IapProduct> GetCoinProductList()
        {
            return LoadProducts(true);
        }

        // The props (type other than 0), bought with coins.
        public static List<IapProduct> GetAllProductList()
        {
            return LoadProducts(false);
        }

        private static List<IapProduct> LoadProducts(bool coin_pack)
        {
            List<IapProduct> list = new List<IapProduct>();
            TextAsset text = Resources.Load("config/iap") as TextAsset;
            JsonData products = JsonMapper.ToObject(text.text)["products"];
            for (int i = 0; i < products.Count; i++)
            {
                IapProduct product = new IapProduct();
                product.m_product_id = (string)products[i]["id"];
                product.m_type = (int)products[i]["type"];
                product.m_price = (int)products[i]["price"];
                product.m_buy_num = (int)products[i]["buy_num"];
                if ((product.m_type == 0) == coin_pack)
                {
                    list.Add(product);
                }
            }
            return list;
        }
    }
}
