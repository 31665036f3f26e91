/*
 * Message passed by NotificationCenter: the sender component, a name that receivers use as a
 * method name, and an optional data table.
 */
using System.Collections;
using UnityEngine;

public class Notification
{
	public Component sender;
	public string name;
	public Hashtable data;

	public Notification(Component sender, string name, Hashtable data)
	{
		this.sender = sender;
		this.name = name;
		this.data = data;
	}
}
