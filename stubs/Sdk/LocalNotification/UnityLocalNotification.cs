// Stand-in for the local-notification plugin (UnityLocalNotification): records what is scheduled and cancelled, and prints
// it to Out (the host's console); nothing is shown.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UnityLocalNotification : MonoBehaviour
{
	/// <summary>
	/// One scheduled notification.
	/// </summary>
	public struct Notification
	{
		public int Id;
		public string Title;
		public string Message;
	}

	/// <summary>
	/// Notifications belong to the device, so every component shares one schedule.
	/// </summary>
	private static readonly List<Notification> scheduled = new List<Notification>();

	public static int CancelCount { get; private set; }

	/// <summary>Where each scheduled notification and each cancel of a non-empty schedule is printed; null = silent.</summary>
	public static TextWriter Out;

	/// <summary>
	/// Schedules a notification; one with the same id replaces the earlier one.
	/// </summary>
	public void SendNotify(int id, DateTime fireTime, string title, string message)
	{
		scheduled.RemoveAll(n => n.Id == id);
		scheduled.Add(new Notification { Id = id, Title = title, Message = message });
		if (Out != null) Out.WriteLine("notify: " + id + " " + fireTime.ToString("s") + " " + title);
	}

	/// <summary>
	/// Cancels every scheduled notification.
	/// </summary>
	public void CancelNotify()
	{
		if (Out != null && scheduled.Count > 0) Out.WriteLine("notify: cancelled " + scheduled.Count);
		scheduled.Clear();
		CancelCount++;
	}
}
