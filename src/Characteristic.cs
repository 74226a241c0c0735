using UnityEngine;

/// <summary>
/// One upgrade row of the PerformancePanel, which reads its Value.
/// </summary>
public class Characteristic : MonoBehaviour
{
    public PerformancePanel performancePanel;
    // Kept in PlayerPrefs under the object's name, so row names must be unique.
    public float Value;

    private void Awake()
    {
        Value = PlayerPrefs.GetFloat(gameObject.name, 0f);
    }

    // The plus button's onClick: one more point here, spent and applied by the panel.
    public void OnClick_Plus()
    {
        Value += 1f;
        PlayerPrefs.SetFloat(gameObject.name, Value);
        PlayerPrefs.Save();
        performancePanel.OnAddPoints();
        performancePanel.OnChange();
    }
}
