using UnityEngine;

/// <summary>
/// Sound toggle buttons; they only post notifications, and AudioActive does the switching.
/// </summary>
public class AudioSettingControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void CloseAudio(){
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_AUDIO_CLOSE);
	}

	public void OpenAudio(){
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_AUDIO_OPEN);
	}
}
