/*
 * Fills a list of challenge rows from the challenge-ball service and shows or hides a label with a
 * remaining amount. The notification that triggers this carries a task id and a new-task flag.
 * Start registers for the notification and caches the list object by child index, so the GetChild
 * paths depend on the order of children in the hierarchy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActiveBadgeTaskController : MonoBehaviour {

    private IChallangeBallService challangeBallService;

    private GameObject challangeList;

	// Use this for initialization
	void Start () {

        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_SHOW_CHALLANGE_BALL);

        challangeBallService = ServiceFactory.SharedFactory.GetChallangeBallService();       

        challangeList = transform.GetChild(0).GetChild(3).GetChild(1).gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowChallangeBall(Notification notif)
    {
        float total = 0;

        // Both keys must be in the notification data with an int and a bool value, or these casts
        // throw.
        int firstUncompleteTaskId = (int)notif.data[BadgePageController.FIRST_UNCOMPLETE_TASK_ID_KEY];
        bool isNewTask = (bool)notif.data[BadgePageController.BADGE_TASK_IS_NEW_KEY];

        IList<ChallangeBall> list = challangeBallService.GetChallangeBalls(firstUncompleteTaskId,isNewTask);

        // Row i is child i of the list object, so it needs at least as many children as the
        // service returns.
        for (int i = 0; i < list.Count; i++)
        {
            GameObject row = challangeList.transform.GetChild(i).gameObject;
            row.transform.GetChild(2).GetComponent<IconCutOffBlendModifier>().alpha = list[i].percentage;

            total += list[i].percentage;
           
        }

        // The label shows what is left of the current whole times 60, rounded by "f0": a total of
        // 0.25 gives 45, and 1.5 gives (1 - 0.5) * 60 = 30. From 2 up, both the label and child 3
        // are hidden.
        if (total < 1f)
        {
            transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<UILabel>().text = ((1f - total) * 60).ToString("f0");
            transform.GetChild(0).GetChild(3).GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).GetChild(3).GetChild(3).gameObject.SetActive(true);
        }
        else if(total >= 1f && total < 2f)
        {
            transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<UILabel>().text = ((1f - (total - 1f)) * 60).ToString("f0");
            transform.GetChild(0).GetChild(3).GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).GetChild(3).GetChild(3).gameObject.SetActive(true);
        }
        else if(total >= 2f)
        {
            transform.GetChild(0).GetChild(3).GetChild(0).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(3).GetChild(3).gameObject.SetActive(false);
        }
    }
}
