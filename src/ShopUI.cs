using UnityEngine;

/// <summary>
/// The shop panel, listing its items (ShopItem children). It must be active when the scene starts:
/// Awake keeps it as the scene's shop and hides it until Show.
/// </summary>
public class ShopUI : MonoBehaviour
{
    private static ShopUI s_instance;

    private void Awake()
    {
        s_instance = this;
        gameObject.SetActive(false);
    }

    public static void Show()
    {
        s_instance.gameObject.SetActive(true);
    }

    // The close button.
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
