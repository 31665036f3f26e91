/*
 * Runs the tutorial overlay: a pointing finger, a coach and student dialogue, a masking panel, a
 * fly-mode tap panel, an end panel and particle effects, all found by child index under this
 * object. StartMoveFinger reads the current step's GuideStepData from the guide service and lays
 * the overlay out. ClickConversationToNext and ClickFlyModeToNext step through dialogue lines or
 * fly-mode taps. When a sequence ends, they resume the game, run actions tied to a given guide and
 * schedule the finger. The static ConversationIndex is the shared cursor into the step's lines and
 * taps, and both handlers set it back to zero when a sequence finishes. Pausing and resuming the
 * game is asked for by posting notifications.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
/// <summary>
/// Guide finger controller.
/// 
/// This script manages the guide finger gameObject.
/// </summary>
public class GuideFingerController : MonoBehaviour
{
	private GameObject fingerObj;//the guide finger object
	/// <summary>
	/// Static, so every instance and both click handlers share one cursor. It indexes Conversation,
	/// IsCoachTalking, IsHideMode and hideData in parallel, or counts fly-mode taps.
	/// </summary>
	public static int ConversationIndex;
	public static string CAN_TALK = "CAN_TALK";
	private GameObject coachObj;//the coach object
	private GameObject studentObj;//the student object
	private GameObject fxObj;
	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		// Child layout used throughout: 0 holds two finger variants, 1 holds the coach (0) and
		// student (1) bubbles, 2 is the masking panel, 3 the fly-mode panel, 4 the guide-end panel
		// and 5 the effect container.
		fingerObj = transform.GetChild (0).gameObject;
		coachObj = transform.GetChild (1).GetChild (0).gameObject;
		studentObj = transform.GetChild (1).GetChild (1).gameObject;
		fxObj = transform.GetChild (5).gameObject;
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_SHOW_GUIDE_FINGER_PAGE);
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_HIDE_GUIDE_FINGER_PAGE);
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_START_MOVE_FINGER);
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_INGAME_GUIDE_END);
	}

	public void InGameGuideEnd ()
	{
		// Shows the end panel and pauses. CloseGameGuideEnd later hides it and kills the player.
		transform.GetChild (4).gameObject.SetActive (true);
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_PAUSE_GAME);
	}
	//Close the guide end panel, then the player dies
	public void CloseGameGuideEnd ()
	{
		transform.GetChild (4).gameObject.SetActive (false);
		Player.sharedPlayer ().ActualDie ();
	}
	//Hide the finger page
	void HideGuideFingerPage ()
	{
		// Guide 0 uses the first finger variant and every other guide uses the second.
		// ShowGuideFingerPage and StartMoveFinger pick it the same way.
		if (ServiceFactory.SharedFactory.GetGuideService ().GetGuideIndex () == 0) {
			fingerObj = transform.GetChild (0).transform.GetChild (0).gameObject;
		} else {
			fingerObj = transform.GetChild (0).transform.GetChild (1).gameObject;
		}
		fingerObj.SetActive (false);
		// Destroy only takes effect at the end of the frame, so childCount stays fixed during the
		// loop and each index is valid. DetachChildren then empties the container at once, so a
		// later childCount reads 0.
		if (fxObj.transform.childCount > 0) {
			for (int i = 0; i < fxObj.transform.childCount; i++) {
				Destroy (fxObj.transform.GetChild (i).gameObject);
			}
		}
		fxObj.transform.DetachChildren ();
	}

	//Show the guide finger page
	void ShowGuideFingerPage ()
	{
		if (ServiceFactory.SharedFactory.GetGuideService ().GetGuideIndex () == 0) {
			fingerObj = transform.GetChild (0).transform.GetChild (0).gameObject;
		} else {
			fingerObj = transform.GetChild (0).transform.GetChild (1).gameObject;
		}
		fingerObj.SetActive (true);
		Debug.Log ("finger show");

	}
	//Start the finger to move
	void StartMoveFinger (Notification notif)
	{
		// A notification that carries data stops the dialogue from opening. A call with null, as
		// from ClickConversationToNext, lets it open.
		bool ifNext = true;
		Debug.Log (notif);
		if (notif != null && notif.data != null) {
			ifNext = false;
		}
		GuideStepData dat = ServiceFactory.SharedFactory.GetGuideService ().GetGuideStepFingerMoveData ();

		int guideIndex = ServiceFactory.SharedFactory.GetGuideService ().GetGuideIndex ();
		int guideStep = ServiceFactory.SharedFactory.GetGuideService ().GetGuideStep ();

		// Index -1 hides both fingers, the dialogue and the mask, and stops before the step data
		// is used.
		if (guideIndex == -1) {
			transform.GetChild (0).GetChild (0).gameObject.SetActive (false);
			transform.GetChild (0).GetChild (1).gameObject.SetActive (false);
			transform.GetChild (1).gameObject.SetActive (false);
			transform.GetChild (2).gameObject.SetActive (false);
			return;
		}
		// Fly mode: children 1 to 4 of the panel are all turned off first, so only the one at
		// flyModClickType stays visible. Its first child is moved to flyModClickTypePosition, and
		// the game pauses until ClickFlyModeToNext handles the tap.
		if (dat.isFlyMod) {
			Debug.Log ("<color=teal>222222222222222222222 </color> ");
			transform.GetChild (3).gameObject.SetActive (true);
			transform.GetChild (3).GetChild (0).GetChild (0).GetComponent<UILabel> ().text = dat.stepDisc;
			transform.GetChild (3).GetChild (1).gameObject.SetActive (false);
			transform.GetChild (3).GetChild (2).gameObject.SetActive (false);
			transform.GetChild (3).GetChild (3).gameObject.SetActive (false);
			transform.GetChild (3).GetChild (4).gameObject.SetActive (false);
			transform.GetChild (3).GetChild (dat.flyModClickType).gameObject.SetActive (true);
			transform.GetChild (3).GetChild (dat.flyModClickType).GetChild (0).localPosition = dat.flyModClickTypePosition;
			if (dat.hasArrow) {
				transform.GetChild (3).GetChild (5).gameObject.SetActive (true);
			} else {
				transform.GetChild (3).GetChild (5).gameObject.SetActive (false);
			}
		
			NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_PAUSE_GAME);

		} else {
			if (dat.IsCoachMod && ConversationIndex < dat.Conversation.Length && ifNext) {
										transform.GetChild (1).gameObject.SetActive (true);
										if (Player.sharedPlayer () != null && ConversationIndex == 0) {
												NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_PAUSE_GAME);
										}
										if (dat.IsCoachTalking [ConversationIndex]) {
												coachObj.transform.GetChild (0).GetComponent<UILabel> ().text = dat.Conversation [ConversationIndex];
												coachObj.SetActive (true);
												studentObj.SetActive (false);
										} else {
												studentObj.transform.GetChild (0).GetComponent<UILabel> ().text = dat.Conversation [ConversationIndex];
												studentObj.SetActive (true);
												coachObj.SetActive (false);
										}
							}
							// Here only element 0 of IsHideMode and hideData is read. Its x and y
							// become the vertical positions of the mask's first two children, and
							// the third child is turned off.
							if (dat.IsHideMode != null && dat.IsHideMode [0]) {
								transform.GetChild (2).gameObject.SetActive (true);
								transform.GetChild (2).GetChild (0).gameObject.SetActive (true);
								transform.GetChild (2).GetChild (1).gameObject.SetActive (true);
								transform.GetChild (2).GetChild (2).gameObject.SetActive (false);

								transform.GetChild (2).GetChild (0).localPosition = new Vector3 (0, dat.hideData [0].x, 0);
								transform.GetChild (2).GetChild (1).localPosition = new Vector3 (0, dat.hideData [0].y, 0);
							}
							// Guide 12 hides the third child of both bubbles, and every other
							// guide shows it.
							if (guideIndex == 12) {
								transform.GetChild (1).GetChild (0).GetChild (2).gameObject.SetActive (false);
								transform.GetChild (1).GetChild (1).GetChild (2).gameObject.SetActive (false);
							} else {
								transform.GetChild (1).GetChild (0).GetChild (2).gameObject.SetActive (true);
								transform.GetChild (1).GetChild (1).GetChild (2).gameObject.SetActive (true);
							}
							// Guide 0 step 3 and guide 1 step 1 resume the game when the step is
							// laid out.
							if (guideIndex == 0 && guideStep == 3) {
								NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_RETURN_GAME);
							}
							if (guideIndex == 1 && guideStep == 1) {
								NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_RETURN_GAME);
							}
							float deviceWidth = Screen.width * 1f / Screen.height;
							float standardDeviceWidth = 320f / 568;
							float y1 = deviceWidth / standardDeviceWidth;
							if (y1 < 1) {
								y1 = 1;
							}
							float y2 = 568 - dat.stepPosition.y;
							Vector2 modifyV3 = new Vector2 (dat.stepPosition.x, dat.stepPosition.y);
							// The chosen finger is placed straight at stepPosition, with no change
							// for screen aspect.
							if (guideIndex == 0) {
				fingerObj = transform.GetChild (0).transform.GetChild (0).gameObject;
			} else {
				fingerObj = transform.GetChild (0).transform.GetChild (1).gameObject;
			}
			fingerObj.transform.localPosition = new Vector3 (modifyV3.x, modifyV3.y, dat.stepPosition.z);
			// While the dialogue is open, the finger waits for ClickConversationToNext, which
			// starts this same delay after the last line.
			if (!transform.GetChild (1).gameObject.activeSelf) {
				StartCoroutine (DelayShowFinger (dat.stepDelay));
			}
			// Old effects are cleared the same way as in HideGuideFingerPage. Then "particles/"
			// plus FXname is loaded from Resources, parented under the effect container, scaled by
			// 569 and placed at FXPosition.
			if (dat.FXname != null) {
				if (fxObj.transform.childCount > 0) {
					for (int i = 0; i < fxObj.transform.childCount; i++) {
						Destroy (fxObj.transform.GetChild (i).gameObject);
					}
				}
				fxObj.transform.DetachChildren ();
				GameObject fxObject = Instantiate (Resources.Load ("particles/" + dat.FXname)) as GameObject;
				fxObject.transform.parent = fxObj.transform;

				fxObject.transform.localScale = new Vector3 (569f, 569f, 569f);
				
				fxObject.transform.localPosition = dat.FXPosition;
				}
		}
	}
	/// <summary>
	/// Moves to the next line. Past the last line, it closes the dialogue, resets the cursor,
	/// resumes the game, runs the actions for the current guide and step, and starts the finger
	/// delay.
	/// </summary>
	void ClickConversationToNext ()
	{
		int guideIndex = ServiceFactory.SharedFactory.GetGuideService ().GetGuideIndex ();
		GuideStepData dat = ServiceFactory.SharedFactory.GetGuideService ().GetGuideStepFingerMoveData ();
		int guideStep = ServiceFactory.SharedFactory.GetGuideService ().GetGuideStep ();
		ConversationIndex++;
		Debug.Log ("<color=teal>" + dat.Conversation.Length + "</color> ");
		if (ConversationIndex < dat.Conversation.Length) {
			if (dat.IsCoachTalking [ConversationIndex]) {
				coachObj.transform.GetChild (0).GetComponent<UILabel> ().text = dat.Conversation [ConversationIndex];
				coachObj.SetActive (true);
				studentObj.SetActive (false);
				// Guide 12 step 4 raises the coach bubble to y 335 for its second line. Every
				// other coach line sits at y -282.
				if (guideIndex == 12 && guideStep == 4 && ConversationIndex == 1) {
					coachObj.transform.localPosition = new Vector3 (coachObj.transform.localPosition.x, 335, coachObj.transform.localPosition.z);
				} else {
					coachObj.transform.localPosition = new Vector3 (coachObj.transform.localPosition.x, -282, coachObj.transform.localPosition.z);
				}

			} else {
				studentObj.transform.GetChild (0).GetComponent<UILabel> ().text = dat.Conversation [ConversationIndex];
				studentObj.SetActive (true);
				coachObj.SetActive (false);
			}
			// Unlike StartMoveFinger, this reads the mask data for the current line.
			if (dat.IsHideMode != null && dat.IsHideMode [ConversationIndex]) {
				transform.GetChild (2).gameObject.SetActive (true);
				transform.GetChild (2).GetChild (0).localPosition = new Vector3 (0, dat.hideData [ConversationIndex].x, 0);
				transform.GetChild (2).GetChild (1).localPosition = new Vector3 (0, dat.hideData [ConversationIndex].y, 0);
			}

		} else {
			HideConversation ();
			if (ServiceFactory.SharedFactory.GetGuideService ().GetGuideIndex () == 12 && guideStep == 3 && ConversationIndex == 4) {
				transform.GetChild (2).GetChild (0).gameObject.SetActive (false);
				transform.GetChild (2).GetChild (1).gameObject.SetActive (false);
				transform.GetChild (2).GetChild (2).gameObject.SetActive (true);
			} else {
				transform.GetChild (2).gameObject.SetActive (false);
			}
			if (guideIndex == 12 && guideStep == 4) {
				// Guide 12 step 4 moves straight to the next step and replays it with null data,
				// so its dialogue starts at once from its first line.
				ServiceFactory.SharedFactory.GetGuideService ().SetGuideStepToNext ();
				ConversationIndex = 0;
				StartMoveFinger (null);
			}
			// Reset before the next conversation starts.
			ConversationIndex = 0;
			// The resume is posted only when a player exists.
			if (Player.sharedPlayer () != null) {
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_RETURN_GAME);
			}
			
			// These steps post a pause right after the resume above, so the game ends up paused.
			if (guideIndex == 0 && guideStep == 2) {
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_PAUSE_GAME);
			}
			if (guideIndex == 1 && guideStep == 0) {
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_PAUSE_GAME);
			}
			// Guides 6 and 7 each mark their first-light flag, add 2 of a tool, and post a gift
			// notification with id "0" or "1".
			if (guideIndex == 6) {
				ServiceFactory.SharedFactory.GetGuideService ().SetIsFirstLigtGuide (6);
				ServiceFactory.SharedFactory.GetToolService ().AddToolCount (TOOL_TYPE.PET_ADDITION, 2);
				Hashtable ht = new Hashtable ();
				ht.Add (UITotalTool.GUIDE_SEND_TOOL_GIFT_ID, "0");
						NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_TOOL_GUIDE_SEND_GIFT, ht);
			}
			if (guideIndex == 7) {
				ServiceFactory.SharedFactory.GetGuideService ().SetIsFirstLigtGuide (7);
				ServiceFactory.SharedFactory.GetToolService ().AddToolCount (TOOL_TYPE.TAIL_ADDITION, 2);
				Hashtable ht = new Hashtable ();
				ht.Add (UITotalTool.GUIDE_SEND_TOOL_GIFT_ID, "1");
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_TOOL_GUIDE_SEND_GIFT, ht);
			}
			if (guideIndex == 2) {
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_TASK_BIG_ICON_SHOW);
			}
					// Guide 15 step 0 opens the buy-card panel for pet 0 as a coin purchase
					// costing 1.
					if (guideIndex == 15 && guideStep == 0) {
						Pet pet = ServiceFactory.SharedFactory.GetPetDataService ().GetPet (0);
						Debug.Log (pet.id + "xxxxxxxx");
						Hashtable ht = new Hashtable ();
						ht.Add (MarketCardController.CARD_ID + 0, pet.id);
						ht.Add (MarketCardController.IS_PLAYER, false);
						ht.Add (MarketCardController.IS_COIN, true);
						ht.Add (MarketCardController.COST_VALUE, 1);
						ht.Add (MarketCardController.BUTTON_INDEX, 4);
						ht.Add (MarketCardController.IS_FROM_RECRUIT, false);
						ht.Add (MarketCardController.LEFT_FREE_COUNT, 0);
						MarketPetController.PET_TYPE = false;
						NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_BUY_CARD_PANEL_SHOW, ht);
					}
			// This runs after every finished dialogue. DelayShowFinger re-reads the guide index
			// before showing the finger.
			StartCoroutine (DelayShowFinger (dat.stepDelay));
		}
	}
	/// <summary>
	/// Steps 3 to 16 turn a tap into a simulated touch or turn. isControl is true only around the
	/// posted touch and goes false again afterwards. Three taps close the panel: the cursor goes 0,
	/// 1, 2, 3, and 3 is past 2.
	/// </summary>
	void ClickFlyModeToNext ()
	{
		GuideStepData dat = ServiceFactory.SharedFactory.GetGuideService ().GetGuideStepFingerMoveData ();
		int guideStep = ServiceFactory.SharedFactory.GetGuideService ().GetGuideStep ();
		Player.sharedPlayer ().isControl = false;
		if (guideStep > 2 && guideStep <= 16) {
			if (guideStep == 3 || guideStep == 4 || guideStep == 5) {
				Player.sharedPlayer ().isControl = true;
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.TOUCH_CLICK_RIGHT);
			} else if (guideStep == 6 || guideStep == 7 || guideStep == 8) {
				Player.sharedPlayer ().isControl = true;
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.TOUCH_CLICK_LEFT);
			} else if (guideStep == 9) {
				if (Player.sharedPlayer () != null) {
					NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_RETURN_GAME);
				}
				// Steps 9 and 13 add 2 before the shared increment. Starting from 0 this gives 2,
				// then 3, so one tap closes the panel.
				ConversationIndex += 2;
				Player.sharedPlayer ().turnRight ();
			} else if (guideStep == 10 || guideStep == 11 || guideStep == 12) {
				Player.sharedPlayer ().isControl = true;
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.TOUCH_CLICK_LEFT);
			} else if (guideStep == 13) {
				if (Player.sharedPlayer () != null) {
					NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_RETURN_GAME);
				}
				ConversationIndex += 2;
				Player.sharedPlayer ().turnMiddle ();
			} else if (guideStep == 14 || guideStep == 15 || guideStep == 16) {
				Player.sharedPlayer ().isControl = true;
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.TOUCH_CLICK_RIGHT);
				// For steps 14 to 16, the arrow is moved to y -188.
				transform.GetChild (3).GetChild (5).localPosition = new Vector3 (0, -188, 0);
			}
			ConversationIndex++;
			Player.sharedPlayer ().isControl = false;
			Debug.Log ("ConversationIndex==" + ConversationIndex);
			if (ConversationIndex > 2) {
				ConversationIndex = 0;
				transform.GetChild (3).gameObject.SetActive (false);
				transform.GetChild (3).GetChild (dat.flyModClickType).gameObject.SetActive (false);
				if (Player.sharedPlayer () != null) {
					NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_RETURN_GAME);
				}
			}
		} else {
			Debug.Log ("xiaxiaxiaxiaxiaxiaxia");
			// Steps up to 2 and above 16 close the panel right away. Control returns to the player
			// only for steps above 2, which here means above 16.
			transform.GetChild (3).gameObject.SetActive (false);
			transform.GetChild (3).GetChild (dat.flyModClickType).gameObject.SetActive (false);
			if (Player.sharedPlayer () != null) {
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_RETURN_GAME);
				if (guideStep > 2) {
					Player.sharedPlayer ().isControl = true;
				}
			}
		}
	}

	void ShowConversation ()
	{
		transform.GetChild (1).gameObject.SetActive (true);
	}

	void HideConversation ()
	{
		transform.GetChild (1).gameObject.SetActive (false);
	}

	/// <summary>
	/// Each coroutine turns the player half a second after it is started.
	/// </summary>
	IEnumerator DelayTouchSwichL ()
	{
		yield return new WaitForSeconds (0.5f);
		Player.sharedPlayer ().turnLeft ();
	}

	IEnumerator DelayTouchSwichR ()
	{
		yield return new WaitForSeconds (0.5f);
		Player.sharedPlayer ().turnRight ();
	}

	/// <summary>
	/// The guide index is checked again after the wait, because the guide may have ended to -1 in
	/// the meantime.
	/// </summary>
	IEnumerator DelayShowFinger (float time)
	{
		yield return new WaitForSeconds (time);
		if (ServiceFactory.SharedFactory.GetGuideService ().GetGuideIndex () != -1) {
			ShowGuideFingerPage ();
		} 
	}
}
