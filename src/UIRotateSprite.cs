using UnityEngine;

/// <summary>
/// Spins a UI element at speed degrees per second and forces time to run while it is active, even
/// when the game is paused.
/// </summary>
public class UIRotateSprite : MonoBehaviour
{
    public Vector3 speed;

    private RectTransform rectTransform;
    private float lastTimeScale;

    private void OnEnable()
    {
        // Запоминаем масштаб времени и запускаем время
        lastTimeScale = Time.timeScale;
        // Without this, deltaTime would be zero during a pause and the sprite would not turn.
        Time.timeScale = 1f;
    }

    private void OnDisable()
    {
        // Gives back the time scale saved on enable, or 1 if a pause was undone meanwhile.
        Time.timeScale = lastTimeScale;
    }

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        // Undoes any pause set elsewhere while this sprite is active.
        if(Time.timeScale == 0)
        {
            lastTimeScale = 1f;
            Time.timeScale = 1f;
        }

        rectTransform.Rotate(speed * Time.deltaTime);
    }
}
