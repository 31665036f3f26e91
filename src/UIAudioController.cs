using UnityEngine;

public class UIAudioController : MonoBehaviour {

	private static UIAudioController _sharedUIAudio;

	public static UIAudioController sharedUIAudio () {
		if (!_sharedUIAudio) {
			GameObject go = new GameObject ("Default UIAudioController");
			DontDestroyOnLoad (go);
			_sharedUIAudio = go.AddComponent<UIAudioController> ();
		}
		return _sharedUIAudio;
	}

	public void SetAudioVolmes (int status) {
		SetVolumes (false, status);
	}

	public void SetMusicVolumes (int status) {
		SetVolumes (true, status);
	}

	// As on the Player, an object's first AudioSource is its music and the others are effects; 1 = on.
	void SetVolumes (bool music, int status) {
		foreach (AudioSource source in FindObjectsOfType<AudioSource> ()) {
			if ((source.gameObject.GetComponents<AudioSource> () [0] == source) == music)
				source.volume = status == 1 ? 1 : 0;
		}
	}
}
