using UnityEngine;

/// <summary>
/// Close button for settings; both the NGUI click and ClickThis post the same hide notification.
/// </summary>
public class SettingClose : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	void OnClick () {
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_SETTING_PANEL_HIDE);
	}

	public void ClickThis(){
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_SETTING_PANEL_HIDE);
	}
}
