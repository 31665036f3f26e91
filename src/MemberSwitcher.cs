/*
 * Pooled pickup that shows the next team member and hands play over to that member. Reset asks
 * SelectCharacter for the next member's model and parses a character id from its name. It then
 * places a pooled copy of that model in this object's avatar slot with its in-game parts turned
 * off. When the player touches the pickup and the member's card is still at level 0, the game is
 * frozen and the unlock panel in PlayingUI is filled. Otherwise the switch happens at once.
 * UnlockSuccess shows a countdown and, after two seconds, also calls JieLiePlayerSuccese. That
 * method plays effects, switches the member, updates the multiplier label, resumes the game and
 * rotates the team lineup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MemberSwitcher : PoolObjectBehavior  {
	GameObject container;
	GameObject avatar;
	GameObject guangshuContainer;
	GameObject avatarContainer;
	string modelName;
	int nextCharacterId;
	// Use this for initialization
	void Awake(){
		// These depend on the prefab's order: child 0 is the container, its child 0 is the
		// guangshu object and its child 1 holds the avatar.
		container = transform.GetChild(0).gameObject;
		guangshuContainer = transform.GetChild(0).GetChild(0).gameObject;
		avatarContainer = container.transform.GetChild(1).gameObject;
	}

	void Start () {
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_JIELI_UNLOCK_SUCCESS);
	}

	public override void Reset (Transform bornTransform, Transform localTransform){
		modelName = Player.sharedPlayer().GetComponent<SelectCharacter>().GetNextMemberModel();
		// The id is the part of the model name after its first 26 characters. int.Parse throws if
		// that part is not an integer.
		nextCharacterId = int.Parse(modelName.Remove(0, 26));

		// Any previous avatar is returned before a new one is taken, so a reused pickup never
		// shows two models.
		if(avatarContainer.transform.childCount > 0){
			ObjectPool.DefaultObjectPool.returnObjectToPool(avatar);
		}
		
		avatar = ObjectPool.DefaultObjectPool.GetObjectFromPool(modelName);

	        avatar.transform.parent = avatarContainer.transform;
	        avatar.transform.localPosition = Vector3.zero;
	        avatar.transform.localRotation = Quaternion.identity;
			avatar.transform.localScale = Vector3.one;
		
		// The child indices must match the in-game character prefab. On this display copy, its
		// shadow, lane-switch animation and child 2 are turned off.
		avatar.transform.GetChild(0).GetComponent<ShadowController>().enabled = false;
		SwitchLaneParticleTurner turner = avatar.transform.GetChild(1).GetChild(0).GetComponent<SwitchLaneParticleTurner>();
			
		avatar.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<SwitchLaneAnimation>().enabled = false;
		avatar.transform.GetChild(2).gameObject.SetActive(false);
		guangshuContainer.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "PlayerNoumenon")
		{
					IList<Card> allCards = ServiceFactory.SharedFactory.GetCardService().GetAllCards();
					bool locked = false;
					int cardId = -1;
					// locked is set when any card has this character id and level 0. cardId then
					// holds that same id.
					for(int i = 0; i < allCards.Count; i++){
						Debug.LogError("level" + allCards[i].level);
						Debug.LogError("level" + allCards[i].characterId);
						Debug.LogError("modelName" + modelName);
						if((allCards[i].characterId == int.Parse(modelName.Remove(0, 26))) && allCards[i].level == 0){
							locked = true;
							cardId = allCards[i].characterId;
						}
					}
			if(locked){//未解锁
				NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_TOOL_TIMER_PAUSE);
				NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_PAUSE_GAME, null);
				GameObject ob = GameObject.Find("PlayingUI");
				ob.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
				// A time scale of 0 freezes the game until UnlockSuccess or JieLiePlayerSuccese
				// sets it back to 1.
				Time.timeScale = 0;
				
				// Player data is indexed by character id, and its "3dmodel" entry names the card
				// prefab under UI/Homepage.
				string path = PlayerDataProvider.getPlayers()[int.Parse(modelName.Remove(0, 26))]["3dmodel"].ToString();
				string animationPath = "UI/Homepage/" + path;
				string modelPath = "PrimitiveObjects/InGameCharacters/character" + modelName.Remove(0, 26);
				GameObject cardob = (GameObject)Instantiate(Resources.Load(animationPath));
				// Child 8 of the panel is the slot that holds the card and the UnlockPlayer
				// component.
				cardob.transform.parent = ob.transform.GetChild(0).GetChild(2).GetChild(8).gameObject.transform;
				cardob.transform.localPosition = new Vector3(-135,50,0);
				cardob.transform.localScale = new Vector3(2, 2, 2);
							
				GameObject cardPic = (GameObject)Instantiate(Resources.Load(modelPath));
				cardPic.transform.parent = cardob.transform.GetChild(0).transform;
				cardPic.transform.localPosition = new Vector3(0,0,0);
				cardPic.transform.localScale = Vector3.one;
				// The character is turned 180 degrees about y, and one of its nested parts is
				// moved to the model layer.
				cardPic.transform.GetChild(1).GetChild(0).localRotation = Quaternion.Euler(0, 180, 0);
				cardPic.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(1).gameObject.layer = SliderModelParentItem.MODEL_LAYER;
	
			
				// UnlockPlayer gets this switcher, the character id and the card object, and is
				// then asked to refresh the price for cardId.
				ob.transform.GetChild(0).GetChild(2).GetChild(8).GetComponent<UnlockPlayer>().memberSwitcher = this;
				ob.transform.GetChild(0).GetChild(2).GetChild(8).GetComponent<UnlockPlayer>().charcterId = int.Parse(modelName.Remove(0, 26));
				ob.transform.GetChild(0).GetChild(2).GetChild(8).GetComponent<UnlockPlayer>().ex = cardob;
				ob.transform.GetChild(0).GetChild(2).GetChild(8).GetComponent<UnlockPlayer>().RefreshPrice(cardId);
			}else{
				JieLiePlayerSuccese();
			}
		}
	}
	IEnumerator fadeOut(){
		yield return new WaitForSeconds(0f);

		guangshuContainer.SetActive(false);
		
	}
	public void UnlockSuccess(){
		// A countdown object is shown under the first UI child of PlayingUI.
		GameObject time = (GameObject)Instantiate(Resources.Load("PrimitiveObjects/seer/seer_daojishi"));
		GameObject playUI = GameObject.Find("PlayingUI");
		time.transform.parent = playUI.transform.GetChild(0).GetChild(0);
		time.transform.GetChild(0).gameObject.SetActive(true);
		time.transform.localScale = Vector3.one;
		time.transform.localPosition = new Vector3(0, 50, 0);
		time.transform.localRotation = Quaternion.identity;
		// Time is restored before the wait, because WaitForSeconds counts scaled time and would
		// never end at a scale of 0.
		Time.timeScale = 1;
		StartCoroutine(WaitReturnGame(time));
	}
	IEnumerator WaitReturnGame(GameObject ob){
		yield return new WaitForSeconds(2);
		
		Destroy(ob.gameObject);
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_TOOL_TIMER_PLAY);
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_RETURN_GAME, null);
        JieLiePlayerSuccese();
	}
	public void JieLiePlayerSuccese(){
		// A voice clip plays only for ids 102, 103 and 104; other ids play none.
		if(nextCharacterId == 103){
			Player.sharedPlayer().kaLuLuEatJieli.Play();
		}else if(nextCharacterId == 102){
			Player.sharedPlayer().saiXiaoXiEatJieli.Play();
		}else if(nextCharacterId == 104){
			Player.sharedPlayer().aTieDaEatJieli.Play();
		}
        // The display avatar is returned here, so the pickup no longer holds its model.
        ObjectPool.DefaultObjectPool.returnObjectToPool(avatar);

        GameObject jiePaiShouEffect = GameObject.Find("paishoujieli_container");
        // Deactivating and then reactivating the child restarts its effect, even if it was already
        // active.
        jiePaiShouEffect.transform.GetChild(0).gameObject.SetActive(false);
        jiePaiShouEffect.transform.GetChild(0).gameObject.SetActive(true);

        GameObject effectBomb = GameObject.Find("paishoubomb_controller");
        effectBomb.transform.GetChild(0).gameObject.SetActive(false);
        effectBomb.transform.GetChild(0).gameObject.SetActive(true);
			GameObject.Find("beishu_ui").animation.Play();
			
        // The member is switched before OnJieLi runs.
        Player.sharedPlayer().GetComponent<SelectCharacter>().SwitchToNextMember();
        Player.sharedPlayer().OnJieLi();

        if(effectBomb == null){
			effectBomb = GameObject.Find("paishoubomb_controller");
        }

			ServiceFactory.SharedFactory.GetTaskService().OnKPIChanged(TaskService.TARGET_TYPE_JIELI, 1);
        
			// The label shows the multiplier plus the team delta with one decimal place; for
			// example, a sum of 2 shows "x2.0". It is left unchanged when the multiplier is 0.
			if(Player.sharedPlayer().SkillScoreMultiplier!=0)
			{
				effectBomb.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject.transform.GetComponent<UILabel>().text = "x"+(Player.sharedPlayer().SkillScoreMultiplier+Player.TEAM_SCORE_MULTIPLIER_DELTA).ToString("f1");
			}
		
			Time.timeScale = 1;
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_TOOL_TIMER_PLAY);
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_RETURN_GAME, null);
			int[] lineUp = ServiceFactory.SharedFactory.GetLineUpService().GetLineUp();
			// The lineup is rotated by its first slot: 1 gives (2,3,1), 2 gives (3,1,2) and 3
			// gives (1,2,3). Any other value leaves the lineup unchanged.
			if(lineUp[0] == 1){
					ServiceFactory.SharedFactory.GetLineUpService().SetTeamLineup(2, 3, 1, -1);
			}else if(lineUp[0] == 2){
				ServiceFactory.SharedFactory.GetLineUpService().SetTeamLineup(3, 1, 2, -1);
			}else if(lineUp[0] == 3){
				ServiceFactory.SharedFactory.GetLineUpService().SetTeamLineup(1, 2, 3, -1);
			}
	}
}
