using UnityEngine;

/// <summary>
/// The game's settings kept in the scene, and its pause.
/// </summary>
public class AppInfo : MonoBehaviour
{
    public static AppInfo Instance;

    // The reminder texts, one of which each notification carries.
    public string[] notifications;

    public bool Pause
    {
        get { return Time.timeScale == 0f; }
        set { Time.timeScale = value ? 0f : 1f; }
    }

    void Awake()
    {
        Instance = this;
    }
}
