using UnityEngine;

/// <summary>
/// Where a notification stands on the canvas and how big it is: the six presets are top, middle
/// and bottom, each small and big.
/// </summary>
public class UINotificationParameters
{
    public static readonly UINotificationParameters TopSmall = new UINotificationParameters(new Vector2(0f, 400f), 1f);
    public static readonly UINotificationParameters TopBig = new UINotificationParameters(new Vector2(0f, 400f), 1.5f);
    public static readonly UINotificationParameters MiddleSmall = new UINotificationParameters(Vector2.zero, 1f);
    public static readonly UINotificationParameters MiddleBig = new UINotificationParameters(Vector2.zero, 1.5f);
    public static readonly UINotificationParameters BottomSmall = new UINotificationParameters(new Vector2(0f, -400f), 1f);
    public static readonly UINotificationParameters BottomBig = new UINotificationParameters(new Vector2(0f, -400f), 1.5f);

    public readonly Vector2 position;
    public readonly float scale;

    public UINotificationParameters(Vector2 position, float scale)
    {
        this.position = position;
        this.scale = scale;
    }
}
