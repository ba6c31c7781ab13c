/*
 * Reads bank products from a socket event's "bnk" array into ProductData objects that hold the
 * product id, key and price strings; the user-facing price and currency are left for other code to
 * fill through their setters.
 */
#region

using System.Collections.Generic;
using Server;

#endregion

namespace Data
{
    public class BankProductEventData
    {
        #region Properties

        public readonly List<ProductData> Products;

        #endregion

        #region ctor

        public BankProductEventData(SocketEventData data)
        {
            Products = new List<ProductData>();
            var products = data.GetArray("bnk");
            // A missing "bnk" array leaves the list empty, the way BankEventData does.
            if (products == null) return;
            foreach (SimpleJson.JSONNode n in products)
            {
                Products.Add(new ProductData(n));
            }
        }

        #endregion
    }

    public class ProductData
    {
        #region ctor

        public ProductData(SimpleJson.JSONNode data)
        {
            ProductId = (string)data["pid"];
            ProductKey = (string)data["pkk"];
            // "USD" is appended with no space, so "4.99" becomes "4.99USD"; the bare number is
            // kept in ProductPriceUsd.
            ProductPrice = (string)data["p"] + "USD";
            ProductPriceUsd = data["p"];
        }

        #endregion

        #region Properties

        public string ProductId { get; private set; }
        public string ProductPrice { get; set; }
        public string ProductPriceUsd { get; private set; }
        public string ProductKey { get; private set; }
        /// <summary>
        /// The constructor does not set these two, so they stay null until assigned.
        /// </summary>
        public string ProductUserPrice { get; set; }
        public string ProductUserCurrency { get; set; }

        #endregion
    }
}
