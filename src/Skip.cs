/*
 * A component whose StartSkip and UpdateSkip have empty bodies, so calling either does nothing.
 */
using UnityEngine;

public class Skip : MonoBehaviour
{
	public void StartSkip()
	{
	}

	public void UpdateSkip()
	{
	}
}
