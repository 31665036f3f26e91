using UnityEngine;

public class FishFarHide : MonoBehaviour {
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
			// Tells every FishFarChanger to hide its far fish.
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_HIDE_FISH_FAR);
		}
	}
		
}
