// Stands in for the local notifications plugin: keeps the scheduled notifications in a list and logs them.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification {
	public enum NotificationExecuteMode { Inexact, Exact }

	public class Scheduled {
		public int id;
		public long delay;
		public string title;
		public string message;
	}

	public static List<Scheduled> scheduled = new List<Scheduled>();

	public static void CancelAllNotifications() {
		scheduled.Clear();
	}

	// A new notification replaces one with the same id.
	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode) {
		scheduled.RemoveAll(s => s.id == id);
		scheduled.Add(new Scheduled { id = id, delay = delay, title = title, message = message });
		Debug.Log("LocalNotification " + id + " in " + delay + " s: " + title + ": " + message);
	}
}
