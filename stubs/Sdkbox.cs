// Stand-in for the SDKBOX in-app-purchase plug-in: there is no store here, so it answers unpaid.
// It answers through the callbacks the scene wires to it, as the plug-in's inspector callbacks are.
using System;
using UnityEngine;

namespace Sdkbox
{
    public class Product
    {
        public string name;
        public string id;
    }

    public class IAP : MonoBehaviour
    {
        public Product[] products = new Product[0];
        public Action<Product[]> onProductRequestSuccess;
        public Action<Product, string> onFailure;
        public Action<string> onRestoreComplete;

        public void getProducts() => onProductRequestSuccess(products);

        public void refresh() => getProducts();

        // Nothing is paid, so a purchase always fails and never succeeds.
        public void purchase(string name)
        {
            onFailure(Array.Find(products, p => p.name == name) ?? new Product { name = name, id = name }, "unpaid");
        }

        public void restore() => onRestoreComplete("nothing restored");
    }
}
