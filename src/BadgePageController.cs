/*
 * Drives the badge page. At start, and again after each upgrade, it finds the badge level's first
 * unfinished task and posts its id with a new-task flag as UI_SHOW_CHALLANGE_BALL. An upgrade
 * first claims the challenge reward, moves to the next badge and posts a badge-button refresh, so
 * the ball lookup then reads the new level's tasks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BadgePageController : MonoBehaviour {

	public static string FIRST_UNCOMPLETE_TASK_ID_KEY = "FIRST_UNCOMPLETE_TASK_ID_KEY";
	public static string BADGE_TASK_IS_NEW_KEY = "BADGE_TASK_IS_NEW_KEY";

	void Start () {
		StartCoroutine (ShowChallangeBall (false));
	}

	// Waits a frame so the ball page has registered; the first unfinished badge task of the level, else the last one.
	IEnumerator ShowChallangeBall (bool isNewTask) {
		yield return null;
		ITaskService taskService = ServiceFactory.SharedFactory.GetTaskService ();
		IList<Task> tasks = taskService.GetBadgeTasks (ServiceFactory.SharedFactory.GetBadgeService ().GetBadgeLevel ());
		if (tasks.Count == 0)
			yield break;
		int id = tasks [tasks.Count - 1].id;
		// The loop scans from the end, so the last match is the lowest-indexed unfinished task.
		// For tasks 7, 8, 9 with 8 and 9 unfinished it picks 8; if all are finished, id stays 9.
		for (int i = tasks.Count - 1; i >= 0; i--) {
			if (!taskService.GetTaskIsComplete (tasks [i].id))
				id = tasks [i].id;
		}
		Hashtable data = new Hashtable ();
		data.Add (FIRST_UNCOMPLETE_TASK_ID_KEY, id);
		data.Add (BADGE_TASK_IS_NEW_KEY, isNewTask);
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_SHOW_CHALLANGE_BALL, data);
	}

	public void BadgePanelHide () {
		gameObject.SetActive (false);
	}

	public void UpgradeBadge () {
		IBadgeService badgeService = ServiceFactory.SharedFactory.GetBadgeService ();
		badgeService.GetBadgeChallangeReward ();
		badgeService.UpdateToNextBadge ();
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_BADGE_BUTTON_REFRESH);
		StartCoroutine (ShowChallangeBall (true));
	}
}
