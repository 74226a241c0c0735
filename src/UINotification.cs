using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game notification panel: an icon and a text, placed and sized by a preset. It must be
/// active when the scene starts: Awake keeps it as the scene's notification and hides it.
/// </summary>
public class UINotification : MonoBehaviour
{
    private static UINotification s_instance;

    public Image icon;
    public Text text;

    private float m_timeLeft;
    private bool m_closeOnClick;
    private Action m_onClick;

    private void Awake()
    {
        s_instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the notification for time seconds, or until it is clicked when time is 0. A click
    /// calls onClick and, with closeOnClick, hides it.
    /// </summary>
    public static void ShowNotification(Sprite icon, string text, float time, bool closeOnClick, Action onClick, UINotificationParameters parameters)
    {
        UINotification notification = s_instance;
        notification.icon.sprite = icon;
        notification.text.text = text;
        notification.transform.localPosition = parameters.position;
        notification.transform.localScale = Vector3.one * parameters.scale;
        notification.m_timeLeft = time;
        notification.m_closeOnClick = closeOnClick;
        notification.m_onClick = onClick;
        notification.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (m_timeLeft > 0f)
        {
            m_timeLeft -= Time.deltaTime;
            if (m_timeLeft <= 0f)
            {
                gameObject.SetActive(false);
            }
        }
    }

    // The panel's button.
    public void OnClick_Notification()
    {
        if (m_onClick != null)
        {
            m_onClick();
        }
        if (m_closeOnClick)
        {
            gameObject.SetActive(false);
        }
    }
}
