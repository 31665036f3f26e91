/*
 * Shows or hides this object's first child when the show or hide notifications posted by
 * FishFarShow and FishFarHide arrive.
 */
using UnityEngine;

public class FishFarChanger : MonoBehaviour {
	// Use this for initialization
	void Awake () {

		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SHOW_FISH_FAR);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_HIDE_FISH_FAR);
	}

	void ShowFishFar(){
		transform.GetChild(0).gameObject.SetActive(true);
	}

	void HideFishFar(){
		transform.GetChild(0).gameObject.SetActive(false);
	}

}
