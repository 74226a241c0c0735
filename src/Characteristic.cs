using UnityEngine;

/// <summary>
/// One upgrade row of the PerformancePanel, which reads its Value.
/// </summary>
public class Characteristic : MonoBehaviour
{
    public PerformancePanel performancePanel;
    public float Value;

    // The plus button's onClick: one more point here, spent and applied by the panel.
    public void OnClick_Plus()
    {
        Value += 1f;
        performancePanel.OnAddPoints();
        performancePanel.OnChange();
    }
}
