/*
 * Shows the level as CurrentLvl + 1, so level 0 reads as Level 1, and replays the level-up
 * animation on each OnLevelUp event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelPanel : MonoBehaviour {

    private const string strLevel = "Level {0}";

    public Animator animator;
    public Text text;

    private void Start()
    {
        AchievementsManager.OnLevelUp += OnLevelUp;
        text.text = string.Format(strLevel, AchievementsManager.CurrentLvl + 1);

    }

    private void OnDestroy()
    {
        AchievementsManager.OnLevelUp -= OnLevelUp;
    }

    private void OnLevelUp(int level)
    {
        // Turning the Animator's object off and on restarts its animation; the label keeps the old
        // number until OnEndAnimation runs.
        animator.gameObject.SetActive(false);
        animator.gameObject.SetActive(true);
        
    }

    public void OnEndAnimation()
    {
        text.text = string.Format(strLevel, AchievementsManager.CurrentLvl + 1);
    }
}
