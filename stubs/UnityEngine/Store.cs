// Stand-in for the app store's billing (billing is not rebuilt). It answers a second later through the
// listener's own callbacks, as a store messages a Unity object. It answers unpaid: a purchase fails and a
// restore restores nothing. Only a test's own call to MarkPaid makes a product paid.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Store
    {
        internal static readonly HashSet<string> paid = new HashSet<string>();

        public static void MarkPaid(string product) => paid.Add(product);

        public static void Purchase(GameObject listener, string product) =>
            Player.Post(listener, paid.Contains(product) ? "productPurchased" : "productPurchaseFailed", product);

        public static void Restore(GameObject listener)
        {
            if (paid.Count > 0) Player.Post(listener, "restoreCompletedTransactionsFinished", string.Join(",", paid));
        }
    }
}
