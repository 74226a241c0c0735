using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The kill feed, on the object tagged "Chat": each line is a copy of prefabLine under this
/// object, and its DelChattext removes it after 3 s.
/// </summary>
public class Chat : MonoBehaviour
{
    public GameObject prefabLine;

    public void Print(Player killer, Player victim)
    {
        AddLine(string.Format("{0} killed {1}", NameOf(killer), NameOf(victim)));
    }

    // A death with no killer to name: a body, a resource or a bullet whose owner is gone.
    public void PrintHeroDie(Player victim)
    {
        AddLine(string.Format("{0} died", NameOf(victim)));
    }

    // Bots have no PlayerName, so they go by their object's name.
    private static string NameOf(Player player)
    {
        return player.PlayerName ?? player.name;
    }

    private void AddLine(string text)
    {
        GameObject line = Instantiate(prefabLine);
        line.transform.SetParent(transform, false);
        line.GetComponentInChildren<Text>().text = text;
    }
}
