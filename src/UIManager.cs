using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The open windows in the order they came to the front; the last one is drawn over the others.
/// </summary>
public static class UIManager
{
    // Above the scene's own canvases.
    private const int FIRST_ORDER = 100;

    private static readonly List<Canvas> s_windows = new List<Canvas>();

    public static void SetToFront(Canvas canvas)
    {
        // A window destroyed without Remove (as by a change of scene) is no longer open.
        s_windows.RemoveAll(window => window == null);
        s_windows.Remove(canvas);
        s_windows.Add(canvas);
        for (int i = 0; i < s_windows.Count; i++)
        {
            s_windows[i].sortingOrder = FIRST_ORDER + i;
        }
    }

    public static bool isTopWindow(Canvas canvas)
    {
        return s_windows.Count > 0 && s_windows[s_windows.Count - 1] == canvas;
    }

    public static void Remove(Canvas canvas)
    {
        s_windows.Remove(canvas);
    }
}
