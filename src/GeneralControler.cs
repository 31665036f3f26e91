/*
 * Holds static UI state that is reset on each Awake. It posts UI_ON_EXPRESSION_BLINK 4 seconds
 * after Start and then every 10 seconds. It also recognises seven-digit cheat codes fed one digit
 * at a time through CheatsAdd_0 and CheatsAdd_1. A completed code either wipes saved data and
 * quits, or changes badge or task progress through ServiceFactory services.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class GeneralControler : MonoBehaviour {
     
    public static int lastSelectCardID = -1;
    public static int lastSelectPetID = -1;
  

    public static bool isGuideOpen;
    public static int upgradeStep;

    public static BagStatus bagStatus;
    public static IList<Card> selectCards;
    public static bool isInitResult;
    public static int fastBagFishID;
    public static IList<int> cheatsList;

	// Use this for initialization
	void Awake () {
        // Statics outlive scene loads, so every new controller restores the defaults here;
        // cheatsList is emptied here and nowhere else in this file.
        isGuideOpen = false;
        isInitResult = true;
        bagStatus = BagStatus.NORMAL;
        lastSelectCardID = -1;
        lastSelectPetID = -1;
        selectCards = new List<Card>();
        cheatsList = new List<int>();
	}
	
    void Start(){
     

        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_REFRESH_TIME);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_SHOW_CHALLANGE_BALL);
        StartCoroutine(FirstRun());
    }

    public void RefreshTime() {
    
    }

    public void ShowChallengeBall() {

        
    }
    //循环计时器
    IEnumerator FirstRun()
    {
        yield return new WaitForSeconds(4);
        StartCoroutine(ShowBlink());
    }

    /// <summary>
    /// Each run posts once, waits 10 s and starts a fresh coroutine instead of looping. The blink
    /// therefore repeats for as long as the object stays active.
    /// </summary>
    IEnumerator ShowBlink() {

        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_ON_EXPRESSION_BLINK);

        yield return new WaitForSeconds(10);
        StartCoroutine(ShowBlink());
    }

	// Update is called once per frame
	void Update () {
    }

    public static void CheatsAdd_0()
    {
        cheatsList.Add(0);
        Debug.Log("<color=teal>0:</color> ");
        Cheats();
    }
    public static void CheatsAdd_1()
    {
        cheatsList.Add(1);
        Debug.Log("<color=teal>1:</color> ");
        Cheats();
    }
    
    public static void Cheats() {
        // A code is checked only when exactly seven digits are present. The list only grows, so
        // from the eighth digit on nothing matches until Awake empties it again.
        if ( cheatsList != null && cheatsList.Count == 7  ) {
            // Every code starts 0, 1, 0, 1, and the last three digits choose the action. 000 wipes
            // data with guide index -1 and quits; 001 wipes with guide index 0 and quits; 010
            // advances the badge; 011 completes the main task; 100 completes one challenge task.
            if(cheatsList[0] == 0 && cheatsList[1] == 1 && cheatsList[2] == 0 && cheatsList[3] == 1 && cheatsList[4] == 0 && cheatsList[5] == 0 && cheatsList[6] == 0)
            {//清空
                PreviewLabs.PlayerPrefs.DeleteAll();
                ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
                // This flag is set after DeleteAll, so the wipe does not remove it.
                PreviewLabs.PlayerPrefs.SetBool("FIRST_DELETE_ALL_KEY", true, true);
                
                Application.Quit();
                Debug.Log("<color=teal>清空数据</color> ");
            }
            if (cheatsList[0] == 0 && cheatsList[1] == 1 && cheatsList[2] == 0 && cheatsList[3] == 1 && cheatsList[4] == 0 && cheatsList[5] == 0 && cheatsList[6] == 1)
            {//新手
                PreviewLabs.PlayerPrefs.DeleteAll();
                ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(0);
                PreviewLabs.PlayerPrefs.SetBool("FIRST_DELETE_ALL_KEY", true, true);
                Application.Quit();
                Debug.Log("<color=teal>设为新手</color> ");
            }
            if (cheatsList[0] == 0 && cheatsList[1] == 1 && cheatsList[2] == 0 && cheatsList[3] == 1 && cheatsList[4] == 0 && cheatsList[5] == 1 && cheatsList[6] == 0)
            {//升级徽章
                // The current badge's reward is collected before moving on to the next badge.
                ServiceFactory.SharedFactory.GetBadgeService().GetBadgeChallangeReward();
                   ServiceFactory.SharedFactory.GetBadgeService().UpdateToNextBadge();
                   Debug.Log("<color=teal>升级徽章</color> ");
            }
            if (cheatsList[0] == 0 && cheatsList[1] == 1 && cheatsList[2] == 0 && cheatsList[3] == 1 && cheatsList[4] == 0 && cheatsList[5] == 1 && cheatsList[6] == 1)
            {//解锁当前主线
                Task task = ServiceFactory.SharedFactory.GetTaskService().GetMainTasks();
                   // Progress is raised to the target count before the task is marked complete, so
                   // the two agree.
                   ServiceFactory.SharedFactory.GetTaskService().SetTaskProgressCurrentCount(task.id , task.targetCount);
                   ServiceFactory.SharedFactory.GetTaskService().SetTaskIsComplete(task.id , true);
                   Debug.Log("<color=teal>解锁当前主线任务</color> ");
            }
            if (cheatsList[0] == 0 && cheatsList[1] == 1 && cheatsList[2] == 0 && cheatsList[3] == 1 && cheatsList[4] == 1 && cheatsList[5] == 0 && cheatsList[6] == 0)
            {//一键完成挑战任务
                // Acts only while game mode 4 is current; in any other mode this code does
                // nothing.
                if (ServiceFactory.SharedFactory.GetGameModeService().GetCurrentGameMode() == 4 )
                {
                    int badgeLevel = ServiceFactory.SharedFactory.GetBadgeService().GetBadgeLevel();
                    IList<Task> tasks = ServiceFactory.SharedFactory.GetTaskService().GetBadgeTasks(badgeLevel);
                    // Completes only the first incomplete task at the current badge level, and the
                    // break stops after it. Entering the code again finishes the next one.
                    for (int i = 0; i < tasks.Count; i++)
                    {
                        if (!ServiceFactory.SharedFactory.GetTaskService().GetTaskIsComplete(tasks[i].id))
                        {
                            Task task = tasks[i];
                            ServiceFactory.SharedFactory.GetTaskService().SetTaskProgressCurrentCount(task.id, task.targetCount);
                            ServiceFactory.SharedFactory.GetTaskService().SetTaskIsComplete(task.id, true);
                            // The shared player's clockScale is tweened to 0 over one second as
                            // the challenge page is shown, with the player as sender.
                            HOTween.To(Player.sharedPlayer(), 1, new TweenParms().Prop("clockScale", 0));
                            NotificationCenter.DefaultCenter.PostNotification(Player.sharedPlayer(), NotificationConstant.INGAME_CHALLENGE_PAGE_SHOW);
                            ServiceFactory.SharedFactory.GetBadgeService().SetCompleteBadgeTask(true);
                            ServiceFactory.SharedFactory.GetSkillService().FireSkillWithTaskID(task.id);

                            if (ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == 10 || ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == 11)
                            {
                                ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(10);
                                ServiceFactory.SharedFactory.GetGuideService().SetGuideStep(9);
                            }
                            Debug.Log("<color=teal>一键完成挑战任务</color> ");
                            break;
                        }

                    }
                }
            }
        }
    }
}
