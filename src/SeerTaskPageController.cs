/*
 * Builds the daily task list and the achievement list from the task service, creating one row
 * prefab per task and switching the row's children on or off to show text, a progress bar and a
 * state. Start registers four notifications, caches the two panels and their list roots by child
 * index, and fills the daily list once. The show methods activate a panel and rebuild its list,
 * and the hide methods deactivate it. Collecting a daily reward marks it in the service and
 * rebuilds the list. Both lists use the same prefab and tell the daily and achievement layouts
 * apart by which children are active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeerTaskPageController : MonoBehaviour {

    public enum x { None };

    /// <summary>
    /// Static, so every instance shares it; Start and each panel show or hide method set it back to
    /// false.
    /// </summary>
    public static bool isFromTaskPage = false;

    private ITaskService taskService;

    private GameObject taskActiveController;
    private GameObject AchievementTaskActiveController;
    private GameObject dailyTaskList;
    private GameObject achivementTaskList;

    /// <summary>
    /// Local position of the first daily row; each later row steps down by dailyTaskRowIntravelY.
    /// </summary>
    private Vector3 dailyTaskRowInitialPosition = new Vector3(-12.01931f,222.7572f,0f);
    private Vector3 achievementInitialPosition = new Vector3(-10f,210f,0f);

    private float dailyTaskRowIntravelY = 145.52661f;
    private float achievementIntravelY = 140f;

    //底板宽度210
    private int dailyTaskSlotMaxLength = 210;

	// Use this for initialization
	void Start () {

        // The children below are fetched by index, so this object's children must keep their
        // order: the daily panel first, the achievement panel second, and the atlas sources that
        // SetRewardIcon reads at indices 2 and 3.
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_TASK_PANEL_SHOW);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_ACHIVEMENT_TASK_PANEL_SHOW);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_TASK_PANEL_COIN_SHORTAGE_HIDE);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_REFRESH_DAILY_TASK_LIST); 

        taskService = ServiceFactory.SharedFactory.GetTaskService();

        taskActiveController = transform.GetChild(0).gameObject;
        AchievementTaskActiveController = transform.GetChild(1).gameObject;
        dailyTaskList = taskActiveController.transform.GetChild(0).gameObject;
        achivementTaskList = AchievementTaskActiveController.transform.GetChild(0).GetChild(0).GetChild(0) .gameObject;

        // Depends on taskService and dailyTaskList being set above.
        RefreshDailyTasks();

        isFromTaskPage = false;
    }

    public void RefreshDailyTasks()
    {
        IList<Task> tasks = taskService.GetTodayDailyTasks();

        GameObject scrollViewContent = dailyTaskList.transform.GetChild(0).GetChild(0).gameObject;

        #region 清空ScrollView的Content
        
        // Destroy takes effect only at the end of the frame, so childCount does not shrink during
        // the loop and every child is visited. DetachChildren then unparents them all at once, so
        // the new rows are not counted beside the ones waiting to be destroyed.
        if (scrollViewContent.transform.childCount > 0) {

            for (int i = 0; i < scrollViewContent.transform.childCount; i++) {

                Destroy (scrollViewContent.transform.GetChild(i).gameObject);
            }

            scrollViewContent.transform.DetachChildren();
        }

        #endregion

        if(tasks.Count != 0)
        {
            for (int i = 0; i < tasks.Count; i++)
            {
               
              // Row i sits at y = 222.7572 - i * 145.52661, so the third row (i = 2) lands at
              // about -68.30.
              GameObject row = (GameObject)Instantiate(Resources.Load("SeerUIPrefabs/SeerTaskRow"));
              row.transform.parent = scrollViewContent.transform; 
              row.transform.localPosition = new Vector3(dailyTaskRowInitialPosition.x, dailyTaskRowInitialPosition.y - i * dailyTaskRowIntravelY, dailyTaskRowInitialPosition.z);
              row.transform.localScale = Vector3.one;

                
              // Child 1 holds the daily description, and children 7 to 9 are the achievement
              // title, subtitle and stage labels, which are hidden on daily rows.
              GameObject parentObj = row.transform.GetChild(0).gameObject;
              parentObj.transform.GetChild(1).gameObject.SetActive(true);
              parentObj.transform.GetChild(7).gameObject.SetActive(false);
              parentObj.transform.GetChild(8).gameObject.SetActive(false);
              parentObj.transform.GetChild(9).gameObject.SetActive(false);

              #region 奖励图标
              
              // Only the first reward is shown, so each task needs at least one reward.
              SetRewardIcon(parentObj.transform.GetChild(0).GetComponent<UISprite>(),tasks[i].rewards[0].rewardType);
                              
              parentObj.transform.GetChild(6).GetComponent<UILabel>().text = "x" + tasks[i].rewards[0].rewardCount;

              #endregion

              parentObj.transform.GetChild(1).GetComponent<UILabel>().text = tasks[i].disc.ToString();
              int step = taskService.GetTaskProgressCurrentCount(tasks[i].id);
              parentObj.transform.GetChild(2).GetComponent<UILabel>().text = step +"/"+ tasks[i].targetCount;

              #region 进度条

              // The share of the target reached scales the bar: 3 of 5 gives 0.6, so the width is
              // (int)(210 * 0.6) = 126. Both bar objects get the same width, and the state code
              // below picks which one is visible.
              float length = (float)step/(float)tasks[i].targetCount;
              parentObj.transform.GetChild(3).GetChild(0).GetComponent<UISprite>().width = (int)(dailyTaskSlotMaxLength * length);
              parentObj.transform.GetChild(4).GetChild(0).GetComponent<UISprite>().width = (int)(dailyTaskSlotMaxLength * length);
                                        
              #endregion

              #region 右侧状态
              //未完成任务  
              if(taskService.GetTaskIsComplete(tasks[i].id) == false)
              {
                  // Unfinished task: the bar under child 4 is shown, and child 5 shows its first
                  // state.
                  parentObj.transform.GetChild(3).gameObject.SetActive(false);
                  parentObj.transform.GetChild(4).gameObject.SetActive(true);
                  parentObj.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
                  parentObj.transform.GetChild(5).GetChild(1).gameObject.SetActive(false);
                  parentObj.transform.GetChild(5).GetChild(2).gameObject.SetActive(false);
              }  
              //已完成任务
              else
              {
                    // Finished task: the bar under child 3 is shown. Child 5 shows state 1 until
                    // the reward is collected, then state 2.
                    parentObj.transform.GetChild(3).gameObject.SetActive(true);
                    parentObj.transform.GetChild(4).gameObject.SetActive(false);
                                      
                    //领取奖励
                    if(taskService.GetTaskIsGetReward(tasks[i].id) == false)
                    {
                        parentObj.transform.GetChild(5).GetChild(0).gameObject.SetActive(false);
                        parentObj.transform.GetChild(5).GetChild(1).gameObject.SetActive(true);
                        parentObj.transform.GetChild(5).GetChild(2).gameObject.SetActive(false);
                    }
                    //已领取奖励
                    else
                    {
                        parentObj.transform.GetChild(5).GetChild(0).gameObject.SetActive(false);
                        parentObj.transform.GetChild(5).GetChild(1).gameObject.SetActive(false);
                        parentObj.transform.GetChild(5).GetChild(2).gameObject.SetActive(true);
                    }
              }              
                  
              #endregion
                  
              // The task id is kept as the object's name.
              parentObj.name = tasks[i].id.ToString();

            }
        }
    }

    /// <summary>
    /// Rebuilds the achievement list the same way as the daily list, with its own spacing, visible
    /// title labels and a stage number.
    /// </summary>
    public void RefreshAchievementTask()
    {
        IList<Task> achievementTask = ServiceFactory.SharedFactory.GetTaskService().GetAchievementTaskList();

      #region 清空所有ScrollView的Content
        if (achivementTaskList.transform.childCount > 0) {

            for (int i = 0; i < achivementTaskList.transform.childCount; i++) {

                Destroy (achivementTaskList.transform.GetChild(i).gameObject);
            }

            achivementTaskList.transform.DetachChildren();
        }

        #endregion
        
        for (int i = 0; i < achievementTask.Count; i++)
        {
            GameObject row = Instantiate(Resources.Load("SeerUIPrefabs/SeerTaskRow")) as GameObject;
            row.transform.parent = achivementTaskList.transform; 
            // Row i sits at y = 210 - i * 140, so row i = 1 lands at 70.
            row.transform.localPosition = new Vector3(achievementInitialPosition.x, achievementInitialPosition.y - i * achievementIntravelY, achievementInitialPosition.z);
            row.transform.localScale = Vector3.one;
                
            GameObject parentObj = row.transform.GetChild(0).gameObject;
            parentObj.transform.GetChild(1).gameObject.SetActive(false);
            parentObj.transform.GetChild(7).gameObject.SetActive(true);
            parentObj.transform.GetChild(8).gameObject.SetActive(true);
            parentObj.transform.GetChild(9).gameObject.SetActive(true);
                
                
            // The row, its first child and that child's first two children carry the task type,
            // task id, reward type and reward count as their names.
            row.name = achievementTask[i].taskTypeForDaliy+"";
            row.transform.GetChild(0).name = achievementTask[i].id+"";
            row.transform.GetChild(0).GetChild(0).name = achievementTask[i].rewards[0].rewardType+"";                
            row.transform.GetChild(0).GetChild(1).name = achievementTask[i].rewards[0].rewardCount+"";
            
           
             //奖励图片
             SetRewardIcon(row.transform.GetChild(0).GetChild(0).GetComponent<UISprite>(),achievementTask[i].rewards[0].rewardType);

            //ScrollView标题
            string targetType = achievementTask[i].targetType;
            //天行者
            if(targetType == TaskService.TARGET_TYPE_GAME_METERS)
            {
                // The title is picked from the task's target type; any other type leaves it empty.
                row.transform.GetChild(0).GetChild(7).GetComponent<UILabel>().text = "天行者";
            }
            //星际好队友
            else if(targetType == TaskService.TARGET_TYPE_JIELI)
            {
                row.transform.GetChild(0).GetChild(7).GetComponent<UILabel>().text = "星际好队友";    
            }
            //穿越达人
            else if(targetType == TaskService.TARGET_TYPE_STAR_GAME_CLASSIC)
            {
                row.transform.GetChild(0).GetChild(7).GetComponent<UILabel>().text = "穿越达人";
            }
            //银河大富翁
            else if(targetType == TaskService.TARGET_TYPE_COLLECT_COIN)
            {
                row.transform.GetChild(0).GetChild(7).GetComponent<UILabel>().text = "银河大富翁";
            }
            else
            {
                row.transform.GetChild(0).GetChild(7).GetComponent<UILabel>().text = string.Empty;
            }            
            
            
           //成就子标题
           row.transform.GetChild(0).GetChild(8).GetComponent<UILabel>().text = achievementTask[i].disc;
           // The stage is shown one above what GetAchievement returns for the task type, so 0
           // shows as 1.
           row.transform.GetChild(0).GetChild(9).GetComponent<UILabel>().text = "阶段" + (ServiceFactory.SharedFactory.GetTaskService().GetAchievement(achievementTask[i].taskTypeForDaliy)+1);
                
           //奖励数量
           row.transform.GetChild(0).GetChild(6).GetComponent<UILabel>().text = "x"+ achievementTask[i].rewards[0].rewardCount+"";
           row.transform.GetChild(0).GetChild(2).GetComponent<UILabel>().text = taskService.GetTaskProgressCurrentCount(achievementTask[i].id)+"/"+ achievementTask[i].targetCount;
           // Progress is read again from the service. This bar uses a fixed full width of 208, so
           // 1 of 4 gives (int)(0.25 * 208) = 52.
           float p = (float)taskService.GetTaskProgressCurrentCount(achievementTask[i].id)/(float)achievementTask[i].targetCount;
           row.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<UISprite>().width = (int)(p * 208);
                
           //未完成任务                               
           if(taskService.GetTaskIsComplete(achievementTask[i].id) == false)
           {
               // An unfinished task shows state 0 of child 5 and a finished one shows state 3;
               // state 1 is not touched here.
               row.transform.GetChild(0).GetChild(5).GetChild(0).gameObject.SetActive(true);
               row.transform.GetChild(0).GetChild(5).GetChild(3).gameObject.SetActive(false);
               row.transform.GetChild(0).GetChild(5).GetChild(2).gameObject.SetActive(false);
           }
           //已完成任务
           else
           {
               row.transform.GetChild(0).GetChild(5).GetChild(0).gameObject.SetActive(false);
               row.transform.GetChild(0).GetChild(5).GetChild(3).gameObject.SetActive(true);
               row.transform.GetChild(0).GetChild(5).GetChild(2).gameObject.SetActive(false);
           }
           // This check runs after the completion check and overrides it, so a collected reward
           // always shows state 2.
           if(ServiceFactory.SharedFactory.GetTaskService().GetTaskIsGetReward(achievementTask[i].id) == true )
           {
               row.transform.GetChild(0).GetChild(5).GetChild(0).gameObject.SetActive(false);
               row.transform.GetChild(0).GetChild(5).GetChild(3).gameObject.SetActive(false);
               row.transform.GetChild(0).GetChild(5).GetChild(2).gameObject.SetActive(true);
           }
        }
        
    }
      
    
    //设置奖励图标
    private void SetRewardIcon(UISprite sprite,string rewardType)
    {
        // The atlas defaults to the one on child 3, and only t008 switches to child 2's atlas. A
        // type not listed keeps the new atlas but leaves spriteName as it was.
        sprite.atlas = transform.GetChild(3).GetComponent<UISprite>().atlas;

           //赛前准备-冲刺
        if(rewardType == "t000")
        {
            sprite.spriteName = "saiqianzhunbei_chongci";
        }
        //赛前准备-双倍
        else if(rewardType == "t001")
        {
            sprite.spriteName = "saiqianzhunbei_shuangbeijifen";
        }
        //赛尔豆
        else if(rewardType == "t008")
        {
            sprite.atlas = transform.GetChild(2).GetComponent<UISprite>().atlas;
            sprite.spriteName = "jiangli_saierdou";
        }
        //赛前准备-多宠召唤器
        else if(rewardType == "t002")
        {
            sprite.spriteName = "saiqianzhunbei_duochongzhaohuan";
        }
        //赛前准备-陀螺
        else if(rewardType == "t003")
        {
            sprite.spriteName = "saiqianzhunbei_tuowei";
        }
        //道具-护盾
        else if(rewardType == "t004")
        {
            sprite.spriteName = "seer_daoju_hudun";
        }
        //道具-磁铁
        else if(rewardType == "t005")
        {
            sprite.spriteName = "seer_daoju_citie";
        }
        //道具-召唤器
        else if(rewardType == "t006")
        {
            sprite.spriteName = "seer_daoju_zhaohuan";
        }
        
    }
    

   
    
    

    /// <summary>
    /// Collects every reward of the task, not only the first one shown on the row. The task is then
    /// marked as collected before the rebuild, so the rebuilt row shows the collected state.
    /// </summary>
    public void DailyTaskGetReward(int taskId)
    {
        Task task = taskService.GetAssignTask(taskId);
        for (int i = 0; i < task.rewards.Count; i++) {

                        ServiceFactory.SharedFactory.GetRewardService().CollectReward(task.rewards[i].rewardType, task.rewards[i].rewardCount);
        }
        
        taskService.SetTaskIsGetReward(taskId,true);

        RefreshDailyTasks();

        ConmonPop.passShowSimpleMessage(this, new Vector3(0,120,0), "领取成功", true);
    }

    /// <summary>
    /// Rebuilds on every show, so progress that changed while the panel was hidden is picked up.
    /// </summary>
    public void TaskPanelShow()
    {
        taskActiveController.SetActive(true);
        isFromTaskPage = false;       
        RefreshDailyTasks();
    }
           
    /// <summary>
    /// Posts the guide-check notification after hiding; TaskPanelCoinShortageHide only hides.
    /// </summary>
    public void TaskPanelHide()
    {
        taskActiveController.SetActive(false);
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_HOME_ACTIVE_CHECK_GUIDE);
        isFromTaskPage = false;
    }
    
    public void AchievementTaskPanelShow()
    {
        AchievementTaskActiveController.SetActive(true);
        isFromTaskPage = false;
        RefreshAchievementTask();
    }
    
    public void AchievementTaskPanelHide()
    {    
        AchievementTaskActiveController.SetActive(false);
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_HOME_ACTIVE_CHECK_GUIDE);        
        isFromTaskPage = false;
    }
    
    public void TaskPanelCoinShortageHide()
    {
        taskActiveController.SetActive(false);
    }

}
