/*
 * Runs the opening sequence of a run once the game reports that initialisation is done. On that
 * notification it hides the loading cover, freezes the player and the camera follow, plays the
 * start animations, and five seconds later hands control back through SetSpeed. PlayStartAnimation
 * offers another route, where two tweens act as timers for PlayAnimation and SetSpeed.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using SVGAMatches;
using TriType;

public class UIStartGameCountDown : MonoBehaviour {
	GameObject cover;
	GameObject playingUIPanel;
	GameObject eventPlayingUIPanel;
	GameObject mainTaskPanel;
	Task currentTask;
	// Use this for initialization
	void Start () {
		cover = GameObject.Find ("SeerLoadingCover");
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.INGAME_GAME_INIT_COMPLETE);
		playingUIPanel = transform.parent.gameObject;
	}

	// Update is called once per frame
	public void Update () {
	}

	void GameInitComplete(){
		if (cover != null) {
			cover.SetActive (false);
		}
		ShowGameStart ();
	}

	public void ShowGameStart () {
		// A missing path only logs an error; the start sequence still runs.
		if (Player.sharedPlayer ().roadFollower.pathScript == null) {
			Debug.LogError ("game started but road-vvv trigger is not triggered!");
		}

		Player.sharedPlayer ().roadFollower.followCamera.shouldFollowCamera = false;
		Player.sharedPlayer ().isControl = false;

		Player.sharedPlayer ().transform.GetChild (3).GetComponent<Animation> ().Play ("playerStartGame");

		// The tail is hidden during the start animation and shown again by SetSpeed.
		if(ServiceFactory.SharedFactory.GetTailService().GetUsedTail() != null){
			GameObject tag = Player.sharedPlayer ().transform.GetChild (3).FindChild ("tailContainer").gameObject;
			tag.SetActive(false);
		}

		Camera.main.transform.parent.gameObject.GetComponent<Animation>().Play("startCamera");
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_HAPPY);

		StartCoroutine (PlayStartAnimationWithDelay ());

		AudioSource[] playerAudios = Player.sharedPlayer().gameObject.GetComponents<AudioSource> ();
		// Needs at least two AudioSource components on the player.
		playerAudios[0].enabled = true;
		playerAudios[1].enabled = true;
	}

	public void PlayAnimation() {
		// Turning the first child off and on again restarts what it shows, and the whole object is
		// destroyed 15 seconds later.
		transform.GetChild (0).gameObject.SetActive (false);
		transform.GetChild (0).gameObject.SetActive (true);
		Destroy (gameObject, 15);
	}
		
	IEnumerator PlayStartAnimationWithDelay() {
		yield return new WaitForSeconds (5);
		Player.sharedPlayer ().transform.GetChild(3).GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive (true);
		SetSpeed ();
	}

	public void PlayStartAnimation() {
		// Tweening name to its own current value changes nothing, so each tween only delays its
		// OnComplete callback: PlayAnimation runs after 0.7 s and SetSpeed after 2.3 s.
		HOTween.To (this, 0.7f, new TweenParms ().Prop ("name", name).Ease (EaseType.Linear).OnComplete (PlayAnimation));
		HOTween.To (this, 2.3f, new TweenParms ().Prop ("name", name).Ease (EaseType.Linear).OnComplete (SetSpeed));
	}

	public void SetSpeed(){
		Player.sharedPlayer ().roadFollower.followCamera.shouldFollowCamera = true;
		// On levels whose name starts with lv_seer_tutorial, input stays disabled.
		if (!Player.sharedPlayer().levelManager.GetCurrentLevel().StartsWith("lv_seer_tutorial")) {
			Player.sharedPlayer().isControl = true;
		}
		Player.sharedPlayer ().roadFollower.speed = Player.sharedPlayer ().roadFollower.speedBackup;
		Player.sharedPlayer().roadFollower.setCurrentProportion (0.1f);
		if (ServiceFactory.SharedFactory.GetTailService ().GetUsedTail () != null) {
			GameObject tag = Player.sharedPlayer ().transform.GetChild (3).FindChild ("tailContainer").gameObject;
			tag.SetActive (true);
		}
		playingUIPanel.transform.GetChild (0).GetChild(0).gameObject.SetActive (true);
		playingUIPanel.transform.GetChild (11).GetChild(0).gameObject.SetActive (true);
	}
}
