using UnityEngine;

/// <summary>
/// Settings button that opens the about panel through a notification.
/// </summary>
public class AboutShow : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void ShowAboutMessage(){
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_ABOUT_PANEL_SHOW);
	}

	void MianZheShengMingShouw(){
	}
}
