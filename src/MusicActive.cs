/*
 * Mirrors the stored music status on a two-state toggle. Start registers for the music close and
 * open notifications and reapplies the saved status, where only 1 counts as on. OpenMusic and
 * CloseMusic swap which of the first two children is shown, store 1 or 0, then set the music
 * volume from the re-read status.
 */
using UnityEngine;

public class MusicActive : MonoBehaviour {
	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_MUSIC_CLOSE);
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_MUSIC_OPEN);
		int musicIsActive = ServiceFactory.SharedFactory.GetUserInfoService().GetMusicStutas();
		if (musicIsActive == 1) {
			OpenMusic ();
		} else {
			CloseMusic ();
		}
	}
		
	// Update is called once per frame
	void Update () {
	}

	public void OpenMusic(){
		transform.GetChild(0).transform.gameObject.SetActive(true);
		transform.GetChild(1).transform.gameObject.SetActive(false);
		ServiceFactory.SharedFactory.GetUserInfoService().SetMusicStutas (1);
		UIAudioController.sharedUIAudio ().SetMusicVolumes (ServiceFactory.SharedFactory.GetUserInfoService().GetMusicStutas ());
	}

	public void CloseMusic(){
		transform.GetChild(1).transform.gameObject.SetActive(true);
		transform.GetChild(0).transform.gameObject.SetActive(false);
		ServiceFactory.SharedFactory.GetUserInfoService().SetMusicStutas (0);
		UIAudioController.sharedUIAudio ().SetMusicVolumes (ServiceFactory.SharedFactory.GetUserInfoService().GetMusicStutas ());
	}
}
