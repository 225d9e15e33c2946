// Stand-in for the local notifications plug-in: LocalNotification (keeps the scheduled notifications in a list; nothing is shown).
using System;
using System.Collections.Generic;

public static class LocalNotification
{
	public class Pending
	{
		public int id;
		public long delaySeconds;
		public string title;
		public string message;
		public DateTime scheduledAt;
	}

	public static readonly List<Pending> Scheduled = new List<Pending>();

	public static void SendNotification(int id, long delaySeconds, string title, string message)
	{
		CancelNotification(id);
		Scheduled.Add(new Pending { id = id, delaySeconds = delaySeconds, title = title, message = message, scheduledAt = DateTime.Now });
	}

	public static void CancelNotification(int id)
	{
		Scheduled.RemoveAll(p => p.id == id);
	}

	public static void CancelAllNotifications()
	{
		Scheduled.Clear();
	}
}
