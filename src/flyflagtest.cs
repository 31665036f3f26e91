using System.Collections;
using UnityEngine;

/// <summary>
/// Posts a fixed fly-flag message on demand so the fly-flag label can be exercised.
/// </summary>
public class flyflagtest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	void test(){
		Hashtable data = new Hashtable ();
		data.Add (FlyFlagLabelControl.FLY_FLAG_MESSAGE, "技能发动");
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_FLY_FLAGE_MESSAGE, data);
	}
}
