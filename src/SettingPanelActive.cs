/*
 * Shows and hides the settings panel, which is its first child, in response to the show and hide
 * notifications it registers for at Start.
 */
using UnityEngine;

public class SettingPanelActive : MonoBehaviour {
	private GameObject controlActive;
	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_SETTING_PANEL_SHOW);
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_SETTING_PANEL_HIDE);
		controlActive = transform.GetChild (0).gameObject;
	}
		
	// Update is called once per frame
	void Update () {
	}

	public void SettingPanelShow(){
		controlActive.SetActive (true);
	}

	public void SettingPanelHide(){
		controlActive.SetActive (false);
		// Hiding the panel also asks the home screen to check its guide.
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_HOME_ACTIVE_CHECK_GUIDE);						
	}
}
