/*
 * Shows a simple message only by writing its text to the log; the sender, position and flag are
 * not used.
 */
using UnityEngine;

public static class ConmonPop
{
	public static void passShowSimpleMessage(MonoBehaviour sender, Vector3 pos, string text, bool flag = false)
	{
		Debug.Log(text);
	}
}
