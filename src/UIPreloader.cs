/*
 * Drives the first scene's startup. Start initialises the pay SDK and a main-thread helper; after
 * more than five frames, Update launches a coroutine chain once, which loads player data, waits a
 * frame and then picks a route from the stored guide progress. A player still at guide 0, or at
 * guide 1 before step 2, gets a fixed starter tool kit and is sent straight into a game, while
 * everyone else gets the home screen. CheckFreshmenGuideStatus moves the guide index along on both
 * routes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SeerPay;

public class UIPreloader : MonoBehaviour {
	private bool started = false;
	private int eventIdListCount;
	private int eventIdListIndex;

	public static bool isLastChallenge = false;

	// Use this for initialization
	void Start () {
		isLastChallenge = false;
		gameObject.AddComponent<DoOnMainThread> ();

		SeerPayServer.SharedPaySDK.Init();
    }

	IEnumerator HideLoadingCover() {
		WaitGetUserRank ();
		yield return null;
	}

	void WaitGetUserRank(){
		int guideIndex = ServiceFactory.SharedFactory.GetGuideService ().GetGuideIndex();
		int guideStep = ServiceFactory.SharedFactory.GetGuideService ().GetGuideStep();
		// Example: index 1 with step 1 takes this route, while index 1 with step 2 goes to the
		// home screen.
		if (guideIndex == 0 || (guideIndex == 1 && guideStep < 2)) {
			CheckFreshmenGuideStatus ();
			ServiceFactory.SharedFactory.GetUserInfoService ().SetCoinCount (0);
			// Coins and tool counts are zeroed before the fixed amounts are added, so whatever was
			// stored, the kit ends up as exactly 1 pet addition, 1 tail addition and 2 each of
			// shield, magnet and enlarge.
			ServiceFactory.SharedFactory.GetToolService ().SetToolCount (TOOL_TYPE.PET_ADDITION , 0);
			ServiceFactory.SharedFactory.GetToolService ().SetToolCount (TOOL_TYPE.TAIL_ADDITION , 0);
			ServiceFactory.SharedFactory.GetToolService ().SetToolCount (TOOL_TYPE.SHIELD , 0);
			ServiceFactory.SharedFactory.GetToolService ().SetToolCount (TOOL_TYPE.MAGNET , 0);
			ServiceFactory.SharedFactory.GetToolService ().SetToolCount (TOOL_TYPE.ENLARGE , 0);
			ServiceFactory.SharedFactory.GetGameModeService ().SetCurrentGameMode (1);
			ServiceFactory.SharedFactory.GetToolService ().AddToolCount (TOOL_TYPE.PET_ADDITION , 1);
			ServiceFactory.SharedFactory.GetToolService ().AddToolCount (TOOL_TYPE.TAIL_ADDITION , 1);
			ServiceFactory.SharedFactory.GetToolService ().AddToolCount (TOOL_TYPE.SHIELD, 2);
			ServiceFactory.SharedFactory.GetToolService ().AddToolCount (TOOL_TYPE.MAGNET , 2);
			ServiceFactory.SharedFactory.GetToolService ().AddToolCount (TOOL_TYPE.ENLARGE , 2);
			ServiceFactory.SharedFactory.GetSkillService().SetAllGameSkillList();
			ServiceFactory.SharedFactory.GetToolService().UseMyseriousBox ();
			GameStarter.SharedGameStarter.StartGame (2);
		}else{
			transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive (false);
			if (guideIndex != 0) {
				CheckFreshmenGuideStatus ();
			}
			Debug.Log ("home active show");
			NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_HOME_ACTIVE_SHOW);									
			ServiceFactory.SharedFactory.GetGameModeService ().SetCurrentGameMode (1);
		}
	}

	IEnumerator PreloadObjects() {
		PlayerDataProvider.getPlayers ();

		yield return null;
		StartCoroutine (HideLoadingCover ());
	}

	// Update is called once per frame
	void Update () {
		// The started flag makes the preload run only once, and the frame check delays it until
		// after the fifth frame.
		if (Time.frameCount > 5 && !started) {
			started = true;
			StartCoroutine (PreloadObjects ());
		}
	}

	public void CheckFreshmenGuideStatus(){
		int guideIndex = ServiceFactory.SharedFactory.GetGuideService ().GetGuideIndex ();
		// An index of -1 skips all guide handling.
		if (guideIndex != -1) {
			int guideStep = ServiceFactory.SharedFactory.GetGuideService ().GetGuideStep ();
			int length = ServiceFactory.SharedFactory.GetGuideService().GetGuideLength();
			Debug.LogError ("guideIndex"+guideIndex);
			Debug.LogError ("length"+length);
			if (guideIndex == 0) {
				ServiceFactory.SharedFactory.GetGuideService ().SetGuideIndex (0);			
			}else if(guideIndex == 1){
				// Before step 2 the guide restarts at index 0. From step 2 on, if
				// GetIsFirstLigtGuide(2) holds, it advances to index 2 and starts the finger hint.
				if (guideStep < 2) {
					ServiceFactory.SharedFactory.GetGuideService ().SetGuideIndex (0);
				} else {
					if (ServiceFactory.SharedFactory.GetGuideService().GetIsFirstLigtGuide (2)) {
						ServiceFactory.SharedFactory.GetGuideService().SetIsFirstLigtGuide(2);
						ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(2);
						NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_START_MOVE_FINGER);
					}
				}
			}else if(guideIndex == 2){
				if (ServiceFactory.SharedFactory.GetGuideService ().GetIsFirstLigtGuide (2)) {
					Debug.LogError("进这里了么");
					ServiceFactory.SharedFactory.GetGuideService ().SetIsFirstLigtGuide (2);
					ServiceFactory.SharedFactory.GetGuideService ().SetGuideIndex (2);
					NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_START_MOVE_FINGER);
				}else{
					// Index 2 without the first-time flag for guide 2 stores -1, which later calls
					// then skip.
					ServiceFactory.SharedFactory.GetGuideService ().SetGuideIndex (-1);	
				}
			}
		}
	}
}
