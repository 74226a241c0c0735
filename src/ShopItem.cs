using UnityEngine;

/// <summary>
/// One item in the shop panel; id is the store's product id ("Tank1" and "Tank2" open the cards).
/// </summary>
public class ShopItem : MonoBehaviour
{
    public string id = string.Empty;

    // The item's buy button.
    public void OnClick_Buy()
    {
        Shop.Buy(this);
    }
}
