// Stand-in for the Android local-notification plug-in (Assets.SimpleAndroidNotifications): keeps what was scheduled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

    public class ScheduledNotification
    {
        public int id;
        public TimeSpan delay;
        public string title, message;
        public Color smallIconColor;
        public NotificationIcon smallIcon;
    }

    public static class NotificationManager
    {
        // like the list, the last id outlives the app's process (and the engine's resets), so no id is given twice,
        // as the plug-in's random ids are not
        static readonly int[] lastId = new int[1];
        static readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();
        public static IReadOnlyList<ScheduledNotification> Scheduled { get { return scheduled; } }

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            ScheduledNotification n = new ScheduledNotification { id = ++lastId[0], delay = delay, title = title, message = message, smallIconColor = smallIconColor, smallIcon = smallIcon };
            scheduled.Add(n);
            return n.id;
        }
        public static void Cancel(int id) { scheduled.RemoveAll(n => n.id == id); }
    }
}
