// Stand-in for the device's local notification plugin: it keeps the schedule that the phone's
// system would be handed, one entry per id, replaced when the id comes again.
using System;
using System.Collections.Generic;

public static class LocalNotification
{
    public static readonly Dictionary<int, (TimeSpan delay, string title, string message)> Schedule = new Dictionary<int, (TimeSpan delay, string title, string message)>();

    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        Schedule[id] = (delay, title, message);
    }
}
