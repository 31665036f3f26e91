/*
 * Keeps a two-state sound toggle in sync with the stored audio status. At Start it registers for
 * the close and open notifications that the settings buttons post, then applies the saved status.
 * OpenAudio and CloseAudio each swap which of the first two children is visible, store 1 or 0, and
 * pass the re-read status to the volume controller.
 */
using UnityEngine;

public class AudioActive : MonoBehaviour {

	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_AUDIO_CLOSE);
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_AUDIO_OPEN);
		int audioIsActive = ServiceFactory.SharedFactory.GetUserInfoService().GetAudioStutas();
		// Only a stored 1 counts as on; any other value closes audio.
		if (audioIsActive == 1) {
			OpenAudio ();
		} else {
			CloseAudio ();
		}

		// Runs after the initial OpenAudio or CloseAudio call, and both of those call CheatsAdd_1.
		GeneralControler.cheatsList.Clear ();
	}
		
	
	// Update is called once per frame
	void Update () {
	}

	public void OpenAudio(){
		transform.GetChild(0).transform.gameObject.SetActive(true);
		transform.GetChild(1).transform.gameObject.SetActive(false);
		ServiceFactory.SharedFactory.GetUserInfoService().SetAudioStutas (1);
		UIAudioController.sharedUIAudio ().SetAudioVolmes (ServiceFactory.SharedFactory.GetUserInfoService().GetAudioStutas ());
		GeneralControler.CheatsAdd_1 ();
	}

	public void CloseAudio(){
		transform.GetChild(1).transform.gameObject.SetActive(true);
		transform.GetChild(0).transform.gameObject.SetActive(false);
		ServiceFactory.SharedFactory.GetUserInfoService().SetAudioStutas (0);
		UIAudioController.sharedUIAudio ().SetAudioVolmes (ServiceFactory.SharedFactory.GetUserInfoService().GetAudioStutas ());
		GeneralControler.CheatsAdd_1 ();
	}
}
