/*
 * Lazily created singleton that maps notification names to observer components and delivers each
 * post with SendMessage, calling the method named after the notification on each observer's
 * GameObject. Observers are added without duplicates and the class has no call to remove one;
 * destroyed observers are pruned on each post.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
	private static NotificationCenter defaultCenter;
	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter
	{
		get
		{
			if (defaultCenter == null)
				defaultCenter = new NotificationCenter();
			return defaultCenter;
		}
	}

	public void AddObserver(Component observer, string name)
	{
		AddObserver(observer, name, null);
	}

	/// <summary>
	/// sender is accepted but not used: an observer receives every post of the name, whoever sends
	/// it.
	/// </summary>
	public void AddObserver(Component observer, string name, object sender)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
			observers[name] = list = new List<Component>();
		if (!list.Contains(observer))
			list.Add(observer);
	}

	public void PostNotification(Component sender, string name)
	{
		PostNotification(new Notification(sender, name, null));
	}

	public void PostNotification(Component sender, string name, Hashtable data)
	{
		PostNotification(new Notification(sender, name, data));
	}

	public void PostNotification(Notification notification)
	{
		List<Component> list;
		if (!observers.TryGetValue(notification.name, out list))
			return;
		// Unity's overloaded == treats destroyed components as null, so this drops observers
		// destroyed since they registered.
		list.RemoveAll(o => o == null);
		// Looping over a copy lets a receiver add observers during delivery without breaking the
		// loop, and the null check skips an observer destroyed mid-loop.
		foreach (Component observer in list.ToArray())
		{
			if (observer != null)
				observer.gameObject.SendMessage(notification.name, notification);
		}
	}
}
