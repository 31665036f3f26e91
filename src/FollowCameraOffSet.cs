/*
 * While the player is at or above Player.seaHeight, sets the FollowCamera's backward distance
 * every frame.
 */
using UnityEngine;

public class FollowCameraOffSet : MonoBehaviour {
	

	private Player playerScript;

	private float offSet;

	private FollowCamera followCameraScript;

	public bool isActive = true;
	public float property = 1.0f;
	// Use this for initialization
	void Start () {
		playerScript = Player.sharedPlayer();
		followCameraScript = transform.GetComponent<FollowCamera>();
	}
	
	// Update is called once per frame
	void Update () {
		if (playerScript.transform.localPosition.y < Player.seaHeight) {
			isActive = false;
		} else {
			isActive = true;
		}

		if (isActive == false) {
			return;
		}
		offSet = Player.seaHeight - playerScript.transform.localPosition.y;
		// offSet is zero or negative here, so backward equals the height above sea divided by
		// property; for example, 3 above sea with property 1 gives 3.
		followCameraScript.backward = -(offSet / property);
	}


}
