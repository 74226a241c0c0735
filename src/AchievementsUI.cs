/*
 * Fills and shows the profile window. Each opening sets the level line, destroys the lines made
 * the last time, and adds one new line per achievement under content before showing the window and
 * bringing it to the front through UIManager. Close hides the window and removes it from
 * UIManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Multiplayer;

/// <summary>
/// The profile window: the player's level and one line for each achievement.
/// </summary>
public class AchievementsUI : MonoBehaviour
{
    public static AchievementsUI Instance;

    public Canvas window;
    public Text levelText;
    // The lines are copies of linePrefab under content.
    public Text linePrefab;
    public Transform content;

    /// <summary>
    /// Keeps the lines made by the last opening, so that the next opening can destroy them instead
    /// of piling up copies.
    /// </summary>
    private readonly List<Text> m_lines = new List<Text>();

    void Awake()
    {
        Instance = this;
    }

    public void ShowProfileWindow()
    {
        levelText.text = XLocalization.Get("Level") + " " + Users.LevelRealUser;
        foreach (Text line in m_lines)
        {
            Destroy(line.gameObject);
        }
        m_lines.Clear();
        foreach (Achievement achievement in AchievementsManager.Achievements)
        {
            Text line = Instantiate(linePrefab);
            // Passing false keeps the prefab's local layout instead of its world position.
            line.transform.SetParent(content, false);
            line.text = XLocalization.Get(achievement.name) + ": " + achievement.Description + " " + achievement.CurrentProgress
                + "/" + achievement.MaxProgress + " " + XLocalization.Get(achievement.Unlocked ? "Unlocked" : "Locked");
            m_lines.Add(line);
        }
        window.gameObject.SetActive(true);
        UIManager.SetToFront(window);
    }

    public void Close()
    {
        window.gameObject.SetActive(false);
        UIManager.Remove(window);
    }
}
