/*
 * Holds one share at a time: Show keeps its fields and callbacks, opens the window and brings it
 * to the front through UIManager, and each button closes it, taking it off that list, before
 * sharing. Twitter is reported as true as soon as the tweet page opens, whether or not a tweet is
 * posted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

/// <summary>
/// The share window: shows the title and offers to share the text on Facebook or Twitter, then
/// reports to the callback of the one chosen.
/// </summary>
public class SharingUI : MonoBehaviour
{
    private const string TWEET_URL = "https://twitter.com/intent/tweet?text=";

    public static SharingUI Instance;

    public Canvas window;
    public Text titleText;

    private string m_title;
    private string m_link;
    private string m_picture;
    private string m_text;
    private Action<IShareResult> m_facebookCallback;
    private Action<bool> m_twitterCallback;

    void Awake()
    {
        Instance = this;
    }

    public void Show(string title, string link, string picture, string text, Action<IShareResult> facebookCallback, Action<bool> twitterCallback)
    {
        m_title = title;
        m_link = link;
        m_picture = picture;
        m_text = text;
        m_facebookCallback = facebookCallback;
        m_twitterCallback = twitterCallback;
        titleText.text = title;
        window.gameObject.SetActive(true);
        UIManager.SetToFront(window);
    }

    public void OnClick_Facebook()
    {
        Close();
        // Taken now, so a Show that comes before the share answers does not change whose callback
        // this share reports to.
        Action<IShareResult> callback = m_facebookCallback;
        // An empty link or picture goes as null, since new Uri rejects an empty string.
        FB.ShareLink(string.IsNullOrEmpty(m_link) ? null : new Uri(m_link), m_title, m_text,
            string.IsNullOrEmpty(m_picture) ? null : new Uri(m_picture), delegate(IShareResult result)
            {
                if (callback != null)
                    callback(result);
            });
    }

    public void OnClick_Twitter()
    {
        Close();
        Application.OpenURL(TWEET_URL + Uri.EscapeDataString(m_text));
        if (m_twitterCallback != null)
            m_twitterCallback(true);
    }

    public void Close()
    {
        window.gameObject.SetActive(false);
        UIManager.Remove(window);
    }
}
