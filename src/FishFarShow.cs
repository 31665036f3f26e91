using UnityEngine;

public class FishFarShow : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "PlayerNoumenon")
		{
			// Tells every FishFarChanger to show its far fish.
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_SHOW_FISH_FAR);
		}
	}
}
