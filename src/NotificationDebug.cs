/*
 * Test buttons that show a fixed test notification with the assigned icon at six placement
 * presets, plus a button that opens the shop.
 */
using UnityEngine;

public class NotificationDebug : MonoBehaviour
{
    public Sprite icon;

    public void TopSmall()
    {
        // The six methods differ only in the UINotificationParameters preset. The icon, the text,
        // the 0f value, the true flag and the null argument are the same in each.
        UINotification.ShowNotification(icon, "Test notification", 0f, true, null, UINotificationParameters.TopSmall);
    }

    public void TopBig()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true, null, UINotificationParameters.TopBig);
    }

    public void MiddleSmall()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true, null, UINotificationParameters.MiddleSmall);
    }

    public void MiddleBig()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true, null, UINotificationParameters.MiddleBig);
    }

    public void BottomSmall()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true, null, UINotificationParameters.BottomSmall);
    }

    public void BottomBig()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true, null, UINotificationParameters.BottomBig);
    }

    public void OpenShop()
    {
        ShopUI.Show();
    }
}
