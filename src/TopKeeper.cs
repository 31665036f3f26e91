using System.Collections;
using UnityEngine;

// The raised floor after a slope: the player stands at its recorded local Y plus heightOffset while inside it.
public class TopKeeper : MonoBehaviour
{
	public static IDictionary dict = new Hashtable();
	public float heightOffset = 5.3f;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "PlayerNoumenon")
			Player.sharedPlayer().fallOnTop(GetComponentInParent<LocalYRecorder>().GetLocalY() + heightOffset, gameObject, gameObject);
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "PlayerNoumenon")
			Player.sharedPlayer().exitTop(gameObject, gameObject);
	}
}
