using System;
using Store;

/// <summary>
/// Buys shop items from the store; onBuySuccess is raised only for a purchase the store answers
/// as paid.
/// </summary>
public static class Shop
{
    public static event Action<ShopItem> onBuySuccess;

    public static void Buy(ShopItem item)
    {
        if (Billing.Purchase(item.id) && onBuySuccess != null)
        {
            onBuySuccess(item);
        }
    }
}
