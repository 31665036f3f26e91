using UnityEngine;

/// <summary>
/// Music toggle buttons; they post notifications that MusicActive handles.
/// </summary>
public class MusicSetingControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
	}

	public void CloseMusic(){
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_MUSIC_CLOSE);
		GeneralControler.CheatsAdd_0 ();
	}

	public void OpenMusic(){
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_MUSIC_OPEN);
		GeneralControler.CheatsAdd_0 ();
	}
}
