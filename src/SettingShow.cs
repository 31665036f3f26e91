using UnityEngine;

/// <summary>
/// Opens settings and clears the cheat input sequence.
/// </summary>
public class SettingShow : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ClickThis(){
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_SETTING_PANEL_SHOW);
		GeneralControler.cheatsList.Clear ();
	}
}
