// Stand-in for the LocalNotification Android plug-in: each call prints one line.
using System;
using UnityEngine;

public static class LocalNotification
{
    public enum NotificationExecuteMode { Inexact }

    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode) =>
        Console.WriteLine("[LocalNotification] #" + id + " in " + delay + "s: " + title + " - " + message);
}
