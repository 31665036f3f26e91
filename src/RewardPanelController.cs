/*
 * Shows a reward panel for a task and fills it with one card per reward. GetRewardPanelShow takes
 * the task from the notification data, activates the panel and rebuilds the cards under the
 * panel's first child. GetRewardPanelHide and ConfirmCollectReward only deactivate it. Start must
 * have run first, because it caches the panel object.
 */
using UnityEngine;

public class RewardPanelController : MonoBehaviour {
	private ITaskService taskService;
	private GameObject rewardPanelController;
	private Vector3 reawrdInitialPosition = new Vector3 (0.0f, -50.0f, 0.0f);
	private float intravelX = 77.9054f;

	// Use this for initialization
	void Start () {
		rewardPanelController = transform.GetChild (0).gameObject;
		taskService = ServiceFactory.SharedFactory.GetTaskService ();
	}

	// Update is called once per frame
	void Update () {
	}

	public void GetRewardPanelHide(){
		rewardPanelController.SetActive (false);
	}

	public void GetRewardPanelShow(Notification notif){
		// Expects the notification data to hold a Task under GET_REWARD_TASK_KEY; a value of any
		// other type makes this cast throw.
		Task task = (Task)notif.data [TaskService.GET_REWARD_TASK_KEY];
		rewardPanelController.SetActive (true);
		RefreshCommonTaskReward (task);
	}

	private void RefreshCommonTaskReward(Task rewardTask){		
		GameObject stag = transform.GetChild(0).GetChild(0).gameObject;
		if (stag.transform.childCount > 0) {
			for (int i = 0; i < stag.transform.childCount; i++) {
				Destroy(stag.transform.GetChild(i).gameObject);
			}
			// Destroy only takes effect at the end of the frame, so the loop above sees a steady
			// childCount. Detaching right away leaves the container empty before the new cards are
			// added.
			stag.transform.DetachChildren ();
		}

		if (rewardTask.rewards.Count != 0) {			
			for (int i = 0; i < rewardTask.rewards.Count; i++) {
				GameObject rewardCard = (GameObject)Instantiate (Resources.Load ("UI/UIPrefab/RewardCard"));
				rewardCard.transform.parent = stag.transform;
				// Cards alternate left and right of the start, e.g. x for i = 0,1,2,3 is 0, -77.9,
				// 77.9, -155.8.
				rewardCard.transform.localPosition = new Vector3 (reawrdInitialPosition.x + (1 - 2 * (i % 2)) * ((i + 1) / 2) * intravelX, reawrdInitialPosition.y, reawrdInitialPosition.z);
				rewardCard.transform.localScale = Vector3.one;
				// Only the types d010, d011 and d012 fill in the icon, name and count. A card of
				// any other type is still placed, but it keeps the prefab's own contents.
				if(rewardTask.rewards[i].rewardType == "d010"){
					rewardCard.transform.GetChild (0).GetChild (0).GetComponent<UISprite> ().spriteName = "renwu_jinbi";
					rewardCard.transform.GetChild (1).GetComponent<UILabel>().text = "金币";
					rewardCard.transform.GetChild (2).GetComponent<UILabel>().text = rewardTask.rewards[i].rewardCount.ToString();
				}else if(rewardTask.rewards[i].rewardType == "d011"){
					rewardCard.transform.GetChild (0).GetChild (0).GetComponent<UISprite> ().spriteName = "goumaichenggong_zuanshi";
					rewardCard.transform.GetChild (1).GetComponent<UILabel>().text = "钻石";
					rewardCard.transform.GetChild (2).GetComponent<UILabel>().text = rewardTask.rewards[i].rewardCount.ToString();
				}else if (rewardTask.rewards[i].rewardType == "d012"){
					rewardCard.transform.GetChild (0).GetChild (0).GetComponent<UISprite> ().spriteName = "renwu_shuidi";
					rewardCard.transform.GetChild (1).GetComponent<UILabel>().text = "水滴";
					rewardCard.transform.GetChild (2).GetComponent<UILabel>().text = rewardTask.rewards[i].rewardCount.ToString();
				}
			}
		}
	}

	private void ConfirmCollectReward(){
		GetRewardPanelHide ();
	}
}
