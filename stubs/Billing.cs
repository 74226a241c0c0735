// Stand-in for the app store's billing service: it takes a purchase and answers whether it was
// paid. Nothing is charged here, so it answers unpaid unless a test's own call sets Paid.
using System.Collections.Generic;

namespace Store
{
    public static class Billing
    {
        // Set only by a test.
        public static bool Paid;

        // The product ids asked for, in order.
        public static readonly List<string> Requests = new List<string>();

        // Asks the store to buy the product; true when it was paid.
        public static bool Purchase(string productId)
        {
            Requests.Add(productId);
            return Paid;
        }
    }
}
