/*
 * Extension helpers for setting up Unity IAP. One registers an IAPProduct with a
 * ConfigurationBuilder and picks the overload by whether store-specific IDs are set, and the other
 * creates an IAPProduct and appends it to a list. IAPSuccess wraps a purchased Product.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Belvovo.Services
{
    public static class IAPExtension
    {
        public static ConfigurationBuilder AddProduct(this ConfigurationBuilder builder, IAPProduct product)
        {
            if (product.storeIDs == null)
                return builder.AddProduct(product.productID, product.productType);
            else
                return builder.AddProduct(product.productID, product.productType, product.storeIDs);
        }

        public static IAPProduct NewProduct(this List<IAPProduct> list, string productID, ProductType productType, IDs storeIDs = null)
        {
            var iap = IAPProduct.Create(productID, productType, storeIDs);
            list.Add(iap);
            return iap;
        }
    }

    public class IAPSuccess
    {
        public IAPSuccess(Product product) { this.product = product; }
        public Product product { get; private set; }
        /// <summary>
        /// This conversion lets callers write "if (success)": a null reference gives false, and any
        /// instance gives true.
        /// </summary>
        public static implicit operator bool(IAPSuccess success) => success != null;
    }
}
