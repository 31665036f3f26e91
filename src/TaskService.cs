/*
 * Loads the task table from the TaskListEX text resource into per-category lists, keeps each
 * task's progress, completion and reward-claimed flags in PreviewLabs PlayerPrefs keyed by task
 * id, and routes gameplay counts to the tasks that are currently listening for them. Awake runs
 * LoadAllTasks before BuildCurrentActiveTasks, because building the active set reads allTasks, the
 * daily pool and the achievement groups. Active tasks live in currentActiveTasks, grouped by
 * target type string. OnKPIChanged looks up that group, filters its tasks by lineup characters,
 * game mode and per-id conditions, then adds to or overwrites stored progress and marks tasks
 * complete. Daily tasks are rolled into five slots once per calendar day and saved as a JSON id
 * list; the incomplete ones can be rerolled while any remain.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Holoville.HOTween;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;
/// <summary>
/// Concrete Item Service
/// </summary>
public class TaskService : MonoBehaviour, ITaskService {

    public int dailyTasksNumber = 5;
    //ALL TASKS
    private IList<Task> badgeTasks;
    /// <summary>
    /// Daily pool in table order; InitializeDailyList and RefreshDailyTasks draw from it at random.
    /// </summary>
    private IList<Task> dailyTasks;
    /// <summary>
    /// Main tasks in table order; the stored main step is an index into this list.
    /// </summary>
    private IList<Task> mainTasks;
    /// <summary>
    /// Achievement tasks split by the column-10 group number 1 to 4, each in table order. They are
    /// static, so every instance shares them, and GetAchievement's stored index points into them.
    /// </summary>
    public static IList<Task> achievementTasks1;
    public static IList<Task> achievementTasks2;
    public static IList<Task> achievementTasks3;
    public static IList<Task> achievementTasks4;
    //<index,taskdetail>
    private TextAsset allTasksTextData;
    // <taskid,task> ALL TASKS DATA
    private IDictionary<int, Task> allTasks;
    //<targetType,ActiveTaskList>
    private IDictionary<string, IList<Task>> currentActiveTasks;
    #region MyRegion
    /// <summary>
    /// Target type ids, compared as strings against column 8 of the table and used as the keys of
    /// currentActiveTasks.
    /// </summary>
    public static string TARGET_TYPE_COLLECT_COIN = "0";//通过detectevent判断
    public static string TARGET_TYPR_BUY_CION = "1"; //通过MallEvent判断
    public static string TARGET_TYPE_USE_CION = "2";
    public static string TARGET_TYPE_DIAMONDS_COLLECT = "3";
    public static string TARGET_TYPE_DIAMONDS_BUY = "4";
    public static string TARGET_TYPE_DIAMONDS_USE = "5";
    public static string TARGET_TYPE_TIME = "6"; //通过FinishGame判断
    public static string TARGET_TYPE_SCORE = "7"; //通过FinishGame判断
    public static string TARGET_TYPE_jUMP_OVER_OBSTACLES = "8";
    public static string TARGET_TYPE_SLIDE_OVER_OBSTACLES = "9";
    public static string TARGET_TYPE_OBSTACLE_FLY_AWAY = "10";
    public static string TARGET_TYPE_JIELI = "11"; //通过UsePropEvent判断
    public static string TARGET_TYPE_MAGNET_COLLECT = "12"; //通过FinishGame判断
    public static string TARGET_TYPE_SHIELD_COLLECT = "13"; //通过FinishGame判断
    public static string TARGET_TYPE_DOUBLECION_COLLECT = "14";// 通过FinishGame判断
    public static string TARGET_TYPE_GET_RANK = "15"; //通过FinishGame判断
    public static string TARGET_TYPE_ENLARGE_COLLECT = "16"; //通过FinishGame判断
    public static string TARGET_TYPE_START_SPRINT_USE = "17";
    public static string TARGET_TYPE_START_SPRINT_BUY = "18";
    public static string TARGET_TYPE_LIFE_JIELI_USE = "19"; //通过FinishGame判断
    public static string TARGET_TYPE_LIFE_JIELI_BUY = "20";
    public static string TARGET_TYPE_EVENT_PROGRSS_REWARD = "21";
    public static string TARGET_TYPE_MYSTERIOUS_BUY = "22";
    public static string TARGET_TYPE_REVIVE_USE = "23";
    public static string TARGET_TYPE_CARD_UPGREDE = "24"; //通过FinishGame判断
    public static string TARGET_TYPE_TAIL_UPGRADE = "25";
    public static string TARGET_TYPE_PROP_UPGRADE = "26";
    public static string TARGET_TYPE_PET_UPGRADE = "27";
    public static string TARGET_TYPE_CARD_EVOLUTION = "28"; //通过FinishGame判断
    public static string TARGET_TYPE_STAR_GAME_CLASSIC = "29";//通过 FinishGame 判断
    public static string TARGET_TYPE_STAR_FLIGHT_MODE = "30"; //通过FinishGame判断
    public static string TARGET_TYPE_EVENT_COIN_GET = "31";
    public static string TARGET_TYPE_DEFEAT_BOSS = "32";
    public static string TARGET_TYPE_TAIL_BUY = "33";
    public static string TARGET_TYPE_TAIL_EQUIPMENT = "34";
    public static string TARGET_TYPE_LOOK_PET_MAP = "35";
    public static string TARGET_TYPE_PET_EQUIPMENT = "36";
    public static string TARGET_TYPE_CARD_BUY = "37";
    public static string TARGET_TYPE_SENIOR_CARD_BUY = "38";
    public static string TARGET_TYPE_SHARED_GAME = "39";
    public static string TARGET_TYPE_COMPLETE_TASK = "40";
    public static string TARGET_TYPE_LOOK_ROLE_MAP = "41";
    public static string TARGET_TYPE_GAME_METERS = "42";
    public static string TARGET_TYPE_SCORE_ADDITION = "43";
    public static string TARGET_TYPE_GET_BADGE = "44";
    public static string TARGET_TYPE_LOOK_SCORE_ADDITION = "45";
    public static string TARGET_TYPE_CARD_5GET = "46";
    public static string TARGET_TYPE_SENIOR_CARD_5GET = "47";
    public static string TARGET_TYPE_CARD_UPGRADE = "48";
    public static string TARGET_TYPE_PAST_HIGHEST_POINT = "49";
    public static string TARGET_TYPE_WEEK_HIGHEST_POINT = "50";
    public static string TARGET_TYPE_CARD_GET_RANDOM = "51";
    public static string TARGET_TYPE_MANGET_OVER = "52";
    public static string TARGET_TYPE_SHIELD_OVER = "53";
    public static string TARGET_TYPE_DOUBLECION_OVER = "54";
    public static string TARGET_TYPE_ENLARGE_OVER = "55";
    public static string TARGET_TYPE_JUMP = "56";
    public static string TARGET_TYPE_COLLECTION_FLIGTH_ENERGY = "57";
    public static string TARGET_TYPE_MAGNET_EFFECTION = "58";
    public static string TARGET_TYPE_SHIELD_EFFECTION = "59";
    public static string TARGET_TYPE_DOUBLECOIN_EFFECTION = "60";
    public static string TARGET_TYPE_ENLARGE_EFFECTION = "61";
    public static string TARGET_TYPE_SCORE_UP_EFFECTION = "62";
    public static string TARGET_TYPE_SUPER_JUMP_EFFECTION = "63";
    public static string TARGET_TYPE_ACCELERATOR_EFFECTION = "64";
    public static string TARGET_TYPE_EXTRACT_PET = "65";
    public static string TARGET_TYPE_END_GAME_UPGRADE = "66";
    public static string TARGET_TYPE_FEED_A_CARD = "67";
    public static string TARGET_TYPE_PAOPAO_UPGRADE_ONE = "68";
    public static string TARGET_TYPE_MYSTERIOUS_USE = "69";
    public static string TARGET_TYPE_WATER_BUY = "70";
    public static string TARGET_TYPE_PET_UPGRADE_ONE = "71";
    #endregion PERSISCENCE KEY 
    public static string GET_REWARD_TASK_KEY = "GET_REWARD_TASK_KEY";
    public static string TASK_GET_REWARD_BADGELEVEL_KEY = "TASK_GET_REWARD_BADGELEVEL_KEY";

    /// <summary>
    /// Per-task keys append the task id to these prefixes; the daily date, daily id list and
    /// refresh count are single keys.
    /// </summary>
    private static string DAILY_TASK_DATE_KEY = "DAILY_TASK_DATE_KEY";
    private static string DAILY_TASK_LIST_KEY = "DAILY_TASK_LIST_KEY";
    private static string MAIN_TASK_STEP_KEY = "MAIN_TASK_STEP_KEY";
    private static string TASK_PROGRESS_KEY = "TASK_PROGRESS_KEY";
    private static string TASK_ISCOMPLETE_KEY = "TASK_ISCOMPLETE_KEY";
    private static string TASK_IS_GET_REWARD_KEY = "TASK_IS_GET_REWARD_KEY";
    private static string DAILY_TASK_REFRESH_COUNT_KEY = "DAILY_TASK_REFRESH_COUNT_KEY";
    private static string TASK_SERVICE_KEY = "TASK_SERVICE_KEY";
    private static string ACHIEVEMENT_KEY = "ACHIEVEMENT_KEY";
    private static TaskService _sharedInstance;

    /// <summary>
    /// Lazily creates one shared instance on a new GameObject that is kept across scene loads.
    /// Unity's object test treats a destroyed component as missing, so a destroyed instance is
    /// replaced. AddComponent runs Awake on the new component right away, so the returned service
    /// already has its tasks loaded and its active set built.
    /// </summary>
    public static ITaskService SharedTaskService {
        get {
            if (!_sharedInstance)
            {
                GameObject taskService = new GameObject("Default TaskService");
                DontDestroyOnLoad(taskService);
                _sharedInstance = taskService.AddComponent<TaskService>();
            }
            return _sharedInstance;
        }
    }
    /// <summary>
    /// Order matters: LoadAllTasks fills allTasks and the category lists that
    /// BuildCurrentActiveTasks and every lookup by id rely on. Until BuildCurrentActiveTasks runs,
    /// currentActiveTasks is null, so any add, reduce or KPI call would fail.
    /// </summary>
    void Awake() {
        LoadAllTasks();
        Initailize();
        BuildCurrentActiveTasks();
    }
    public void Initailize() {
    }
    // call this function when app loaded.
    //Load all Tasks data from txt file  and contruct data structure.

    public void LoadAllTasks() {
        // Every list and the id map are recreated, so calling this again discards earlier data.
        // The four achievement lists are static, so they are replaced for all instances.
        allTasks = new Dictionary<int, Task>();
        mainTasks = new List<Task>();
        dailyTasks = new List<Task>();
        badgeTasks = new List<Task>();
        achievementTasks1 = new List<Task>();
        achievementTasks2 = new List<Task>();
        achievementTasks3 = new List<Task>();
        achievementTasks4 = new List<Task>();
        // Reads the TaskListEX text asset from a Resources folder; if it is missing, the cast
        // yields null and the next line throws.
        allTasksTextData = Resources.Load("TaskListEX") as TextAsset;
        string[] lineData = allTasksTextData.text.Split('\n');//cut by line
        // dataLength bounds the parse: it becomes either the full line count or one past the first
        // empty line. The parse loop below breaks on that empty line, so parsing effectively ends
        // at the first empty line.
        int dataLength = 0;
        for (int i = 0; i < lineData.Length; i++) {
            if (lineData[i].Length == 0) {
                dataLength = i + 1;
                break;
            }
            else {
                dataLength = lineData.Length;
            }
        }
        // Row 0 is never parsed. Each parsed row's columns are: 0 id, 1 category, 2 mode mask, 3
        // to 6 character ids, 7 disposable flag, 8 target type, 9 target count, 10 group number,
        // 11 description, and reward type and count pairs from 12 on.
        for (int i = 1; i < dataLength; i++) {
            IList<Reward> rewards = new List<Reward>();
            Task task = new Task();
            task.characters = new HashSet<int>();
            if (lineData[i].Trim().Length == 0) break; //塞数据的时候最后一行可能有空行 。
            Reward reward;
            //cut by Tab
            string[] singleData = lineData[i].Split(new Char[] { '\t', ' ' });
            singleData = DeleteStringBlank.DeleteBlank(singleData);
            // singleLength is the index of the first empty column, or the full column count if no
            // column is empty; it limits how many reward columns are read.
            int singleLength = 0;
            for (int j = 0; j < singleData.Length; j++) {
                if (singleData[j].Length == 0) {
                    singleLength = j;
                    break;
                }
                else {
                    singleLength = singleData.Length;
                }
            }
            // int.Parse throws FormatException on a non-numeric cell, which aborts the whole load;
            // the same holds for every numeric column below.
            int id = int.Parse(singleData[0].ToString());
            task.id = id;
            int targetMode = int.Parse(singleData[2]);
            task.targetMode = targetMode;
            // Columns 3 to 6 are four character slots, and -1 marks an empty one. A task with all
            // four set to -1 has an empty set, which matches any lineup in OnKPIChanged.
            for (int cId = 3; cId < 7; cId++) {
                int character = int.Parse(singleData[cId]);
                if (character != -1) {
                    task.characters.Add(character);
                }
            }
            int isDisposable = int.Parse(singleData[7]);
            if (isDisposable == 1) {
                task.isDisposable = true;
            }
            else {
                task.isDisposable = false;
            }
            string targetType = singleData[8];
            task.targetType = targetType;
            int targetCount = int.Parse(singleData[9]);
            task.targetCount = targetCount;
            int tasktypefordaliy = int.Parse(singleData[10]);
            task.taskTypeForDaliy = tasktypefordaliy;
            // Turns the two-character sequence backslash-n written in the table into a real line
            // break for display.
            string disc = singleData[11].Replace("\\n", "\n");
            task.disc = disc;
            // Reward pairs start at column 12. For example, singleLength 16 gives (16 - 12) / 2 =
            // 2 rewards, read from columns 12/13 and 14/15; integer division drops an unpaired
            // last column.
            for (int rewardCount = (singleLength - 12) / 2, cnt = 0; cnt < rewardCount; cnt++) {
                reward = new Reward();
                string rewardType = singleData[12 + cnt * 2];
                reward.rewardType = rewardType;
                int rewardNumber = int.Parse(singleData[13 + cnt * 2]);
                reward.rewardCount = rewardNumber;
                rewards.Add(reward);
            }
            task.rewards = rewards;

            // Column 1 picks the category list. SKILL_TASK rows, and ACHIEVEMENT_TASK rows whose
            // group is not 1 to 4, go into no list and are reachable only through allTasks by id.
            // An unknown category is logged and the task is still stored with its default
            // taskType. Dictionary.Add below throws on a duplicate id.
            string activeType = singleData[1];
            if (activeType == "MAIN_TASK") {
                task.taskType = TaskType.MAIN_TASK;
                mainTasks.Add(task);
            }
            else if (activeType == "DAILY_TASK") {
                task.taskType = TaskType.DAILY_TASK;
                dailyTasks.Add(task);
            }
            else if (activeType == "BADGE_TASK") {
                task.taskType = TaskType.BADGE_TASK;
                badgeTasks.Add(task);
            }
            else if (activeType == "SKILL_TASK") {
                task.taskType = TaskType.SKILL_TASK;
            }
            else if (activeType == "ACHIEVEMENT_TASK") {
                task.taskType = TaskType.ACHIEVEMENT_TASK;
                if (task.taskTypeForDaliy == 1) {
                    achievementTasks1.Add(task);
                }
                else if (task.taskTypeForDaliy == 2) {
                    achievementTasks2.Add(task);
                }
                else if (task.taskTypeForDaliy == 3) {
                    achievementTasks3.Add(task);
                }
                else if (task.taskTypeForDaliy == 4) {
                    achievementTasks4.Add(task);
                }
            }
            else {
                Debug.Log("Type Not Contain");
            }

            //put all tasks datas
            allTasks.Add(task.id, task);
        }

    }
    //Get task current progress count.
    public int GetTaskProgressCurrentCount(int id) {
        // Keys are the prefix plus the id; for example, TASK_PROGRESS_KEY and 1007 give
        // TASK_PROGRESS_KEY1007. A task with no stored key reads as 0 progress.
        string key = TASK_PROGRESS_KEY + id;
        if (!PlayerPrefs.HasKey(key)) {
            return 0;
        }
        return PlayerPrefs.GetInt(key);
        
    }
    //Set task current progress count.
    public void SetTaskProgressCurrentCount(int id, int count) {
        string key = TASK_PROGRESS_KEY + id;
        PlayerPrefs.SetInt(key, count);
        
    }
    //Get if task is complete.
    public bool GetTaskIsComplete(int id) {
        // Reading a missing flag also writes false for it, so this getter changes storage.
        string key = TASK_ISCOMPLETE_KEY + id;
        if (!PlayerPrefs.HasKey(key)) {
            PlayerPrefs.SetBool(key, false);
            return false;
        }
        else {
            return PlayerPrefs.GetBool(key);
        }
    }
    //Set if task is complete.
    public void SetTaskIsComplete(int id, bool boolnumber) {
        string key = TASK_ISCOMPLETE_KEY + id;
        PlayerPrefs.SetBool(key, boolnumber);
        
    }
    //if task is get reward.
    public bool GetTaskIsGetReward(int id) {
        // As with completion, a missing flag is first stored as false and then read back.
        string key = TASK_IS_GET_REWARD_KEY + id;
        if (!PlayerPrefs.HasKey(key)) {
            PlayerPrefs.SetBool(key, false);
        }
        return PlayerPrefs.GetBool(key);
    }
    //Set task is get reward.
    public void SetTaskIsGetReward(int id, bool boolnumber) {
        string key = TASK_IS_GET_REWARD_KEY + id;
        PlayerPrefs.SetBool(key, boolnumber);
        
    }
    //Get Target Task By Id
    public Task GetAssignTask(int id) {
        // Indexer lookup: an id not in the table throws KeyNotFoundException rather than returning
        // null.
        return allTasks[id];
    }
    //初始化日常任务
    private IList<Task> InitializeDailyList() {
        // Builds a fresh list of up to five daily tasks, one per slot. Each slot has its own
        // reward filter, and the picks have distinct ids and distinct taskTypeForDaliy values.
        IList<Task> taskList = new List<Task>();
        //每次刷新之前重置每个任务的状态
        for (int i = 0; i < dailyTasks.Count; i++) {
            this.SetTaskProgressCurrentCount(dailyTasks[i].id, 0);
            this.SetTaskIsComplete(dailyTasks[i].id, false);
            this.SetTaskIsGetReward(dailyTasks[i].id, false);
        }
        //以上重置
        int loopNumber = 0;
        int randomValue = -1;
        IList<int> tempIDList = new List<int>();
        IList<int> tempTaskTypeList = new List<int>();
        IList<int> idListWilAdd = new List<int>();
        // Five -1 entries let each slot index be assigned directly, and the list also serves as
        // the already-picked set for the Contains checks.
        for (int j = 0; j < 5; j++) {
            tempIDList.Add(-1);
        }
        string rewardType1 = string.Empty;

        //保证前2个任务不同种
        for (int i = 0; i < 5; i++) {
            int flag1 = 1;
            if (i == 0) {
                loopNumber = 0;
                while (flag1 == 1 && loopNumber < 100) {
                    loopNumber++;
                    // Random.Range with int arguments excludes the upper bound, so this draws any
                    // index of dailyTasks; an empty pool makes the index below throw.
                    randomValue = UnityEngine.Random.Range(0, dailyTasks.Count);
                    if (!tempIDList.Contains(dailyTasks[randomValue].id) && dailyTasks[randomValue].rewards[0].rewardType != "t008" && (!this.GetTaskIsComplete(dailyTasks[randomValue].id))) {
                        bool isExitTaskType = false;
                        for (int k = 0; k < tempTaskTypeList.Count; k++) {
                            if (dailyTasks[randomValue].taskTypeForDaliy == tempTaskTypeList[k]) {
                                isExitTaskType = true;
                            }
                        }
                        // A draw whose group is already taken is simply retried, but loopNumber
                        // has already been counted, so rejected draws still use up the 100 tries.
                        if (isExitTaskType) continue;
                        tempIDList[0] = dailyTasks[randomValue].id;
                        idListWilAdd.Add(dailyTasks[randomValue].id);
                        tempTaskTypeList.Add(dailyTasks[randomValue].taskTypeForDaliy);
                        // Remembered so that slot 1 can require a different first reward type.
                        rewardType1 = dailyTasks[randomValue].rewards[0].rewardType;
                        flag1--;
                    }
                }
                if (loopNumber >= 100) {
                    Debug.LogError("Loop >=  100 !!!!!");
                }
            }
            if (i == 1) {
                loopNumber = 0;
                while (flag1 == 1 && loopNumber < 100) {
                    loopNumber++;
                    randomValue = UnityEngine.Random.Range(0, dailyTasks.Count);
                    if (!tempIDList.Contains(dailyTasks[randomValue].id) && dailyTasks[randomValue].rewards[0].rewardType != "t008" && dailyTasks[randomValue].rewards[0].rewardType != rewardType1 && (!this.GetTaskIsComplete(dailyTasks[randomValue].id))) {
                        bool isExitTaskType = false;
                        for (int k = 0; k < tempTaskTypeList.Count; k++) {
                            if (dailyTasks[randomValue].taskTypeForDaliy == tempTaskTypeList[k]) {
                                isExitTaskType = true;
                            }
                        }
                        if (isExitTaskType) continue;
                        tempIDList[i] = dailyTasks[randomValue].id;
                        idListWilAdd.Add(dailyTasks[randomValue].id);
                        tempTaskTypeList.Add(dailyTasks[randomValue].taskTypeForDaliy);
                        flag1--;
                    }
                }
                if (loopNumber >= 100) {
                    Debug.LogError("Loop >=  100 !!!!!");
                }
            }
            if (i == 2) {
                loopNumber = 0;
                while (flag1 == 1 && loopNumber < 100) {
                    loopNumber++;
                    randomValue = UnityEngine.Random.Range(0, dailyTasks.Count);
                    if (!tempIDList.Contains(dailyTasks[randomValue].id) && dailyTasks[randomValue].rewards[0].rewardType == "t008" && dailyTasks[randomValue].rewards[0].rewardCount == 1200 && (!this.GetTaskIsComplete(dailyTasks[randomValue].id))) {
                        bool isExitTaskType = false;
                        for (int k = 0; k < tempTaskTypeList.Count; k++) {
                            if (dailyTasks[randomValue].taskTypeForDaliy == tempTaskTypeList[k]) {
                                isExitTaskType = true;
                            }
                        }
                        if (isExitTaskType) continue;
                        tempIDList[i] = (dailyTasks[randomValue].id);
                        idListWilAdd.Add(dailyTasks[randomValue].id);
                        tempTaskTypeList.Add(dailyTasks[randomValue].taskTypeForDaliy);
                        flag1--;
                    }
                }
                if (loopNumber >= 100) {
                    Debug.LogError("Loop >=  100 !!!!!");
                }
            }
            if (i == 3) {
                loopNumber = 0;
                while (flag1 == 1 && loopNumber < 100) {
                    loopNumber++;
                    randomValue = UnityEngine.Random.Range(0, dailyTasks.Count);
                    if (!tempIDList.Contains(dailyTasks[randomValue].id) && dailyTasks[randomValue].rewards[0].rewardType == "t008" && dailyTasks[randomValue].rewards[0].rewardCount == 1000 && (!this.GetTaskIsComplete(dailyTasks[randomValue].id))) {
                        bool isExitTaskType = false;
                        for (int k = 0; k < tempTaskTypeList.Count; k++) {
                            if (dailyTasks[randomValue].taskTypeForDaliy == tempTaskTypeList[k]) {
                                isExitTaskType = true;
                            }
                        }
                        if (isExitTaskType) continue;
                        tempIDList[i] = (dailyTasks[randomValue].id);
                        idListWilAdd.Add(dailyTasks[randomValue].id);
                        tempTaskTypeList.Add(dailyTasks[randomValue].taskTypeForDaliy);
                        flag1--;
                    }
                }
                if (loopNumber >= 100) {
                    Debug.LogError("Loop >=  100 !!!!!");
                }
            }
            if (i == 4) {
                loopNumber = 0;
                while (flag1 == 1 && loopNumber < 100) {         //因为data表加了 一些 钻石任务 这里加条件
                    loopNumber++;
                    randomValue = UnityEngine.Random.Range(0, dailyTasks.Count);
                    if (!tempIDList.Contains(dailyTasks[randomValue].id) && dailyTasks[randomValue].rewards[0].rewardType == "t008" && dailyTasks[randomValue].rewards[0].rewardCount == 800 && (!this.GetTaskIsComplete(dailyTasks[randomValue].id))) {
                        bool isExitTaskType = false;
                        for (int k = 0; k < tempTaskTypeList.Count; k++) {
                            if (dailyTasks[randomValue].taskTypeForDaliy == tempTaskTypeList[k]) {
                                isExitTaskType = true;
                            }
                        }
                        if (isExitTaskType) continue;
                        tempIDList[i] = (dailyTasks[randomValue].id);
                        idListWilAdd.Add(dailyTasks[randomValue].id);
                        tempTaskTypeList.Add(dailyTasks[randomValue].taskTypeForDaliy);
                        flag1--;
                    }
                }
                if (loopNumber >= 100) {
                    Debug.LogError("Loop >=  100 !!!!!");
                }
            }

        }
        // idListWilAdd holds only successful picks, in slot order, and the returned tasks are the
        // same objects held in allTasks.
        for (int i = 0; i < idListWilAdd.Count; i++) {
            taskList.Add(allTasks[idListWilAdd[i]]);
        }
        return taskList;
    }
    //Get Task
    public IList<Task> GetTodayDailyTasks() {
        // Returns today's tasks, rolling a new set when the stored date is a day or more away from
        // now. SetDailyTaskDate stores midnight of the roll day: a set rolled at 23:00 shows a
        // 23-hour gap then and reaches 1 day at the next midnight. Duration makes the gap
        // absolute, so a clock moved back by a day or more also triggers a new roll.
        DateTime time1 = DateTime.Now;
        TimeSpan ts1 = new TimeSpan(time1.Ticks);
        // With no stored date, time2 stays DateTime.MinValue, so the first call starts a new day.
        DateTime time2;
        DateTime.TryParse(GetDailyTaskDate(), out time2);
        TimeSpan ts2 = new TimeSpan(time2.Ticks);
        TimeSpan ts3 = ts2.Subtract(ts1).Duration();
        IList<Task> taskList = new List<Task>();
        // Same day: rebuilds the tasks from the saved id list. An empty saved list is rolled again
        // here without resetting the refresh count or the stored date, and the list is saved
        // either way.
        if (ts3.TotalDays < 1) {
            IList<int> idList = GetDailyTaskIDList();
            for (int i = 0; i < idList.Count; i++) {
                taskList.Add(allTasks[idList[i]]);
            }
            if (idList.Count <= 0) {
                taskList = InitializeDailyList();
            }
            this.SetDailyTaskIDList(taskList);
            return taskList;
        }
        else {
            // New day: rolls a fresh set, zeroes the refresh count and stamps today's date. On a
            // first run this branch writes the id list before the same-day branch ever parses it.
            taskList = InitializeDailyList();
            this.SetDailyTaskRefreshCount(0);
            this.SetDailyTaskIDList(taskList);
            this.SetDailyTaskDate();
            return taskList;
        }
    }

    public bool CheckDailyTasksAreGetReward() {
        // True only when every one of today's tasks has its reward claimed; an empty list gives
        // true. Calling GetTodayDailyTasks may roll a new day's set first.
        IList<Task> taskList = this.GetTodayDailyTasks();
        for (int i = 0; i < taskList.Count; i++) {
            if (!this.GetTaskIsGetReward(taskList[i].id)) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Rerolls only the incomplete daily tasks, keeping the completed ones and every task's
    /// position. For example, with today's list [A done, B, C, D done, E], slots 1, 2 and 4 get new
    /// random daily tasks. Each pick's group must differ from A's, D's and the other picks', and
    /// its id must not be currently in the list. B, C and E leave the active set and the picks join
    /// it.
    /// </summary>
    public void RefreshDailyTasks() {
        // When all tasks are complete, nothing happens and the refresh count is not raised.
        if (!this.GetCanRefreshDailyTasks()) {
            return;
        }
        IList<int> ReduceTaskIdList = new List<int>();
        IList<int> AddTaskIdList = new List<int>();
        IList<Task> previousList = this.GetTodayDailyTasks();
        bool isComplete;
        IList<Task> refreshhingList = new List<Task>();
        IList<int> affectedIndex = new List<int>();
        IList<int> selectedTasktypes = new List<int>();
        // Incomplete tasks are queued for replacement by index. Completed tasks reserve their
        // group so no replacement can share it; the replaced tasks' own groups are not reserved.
        for (int i = 0; i < previousList.Count; i++) {
            isComplete = this.GetTaskIsComplete(previousList[i].id);
            if (!isComplete) {
                affectedIndex.Add(i);
                refreshhingList.Add(previousList[i]);
                ReduceTaskIdList.Add(previousList[i].id);
            }
            else
                selectedTasktypes.Add(previousList[i].taskTypeForDaliy);
        }
        // Progress of the outgoing tasks is zeroed; their completion and claimed flags stay as
        // stored.
        for (int i = 0; i < refreshhingList.Count; i++) {
            this.SetTaskProgressCurrentCount(refreshhingList[i].id, 0);
        }


        IList<int> idDaliyList = new List<int>();
        for (int i = 0; i < previousList.Count; i++) {
            idDaliyList.Add(previousList[i].id);
        }

        // The count rises before any picking happens, so it goes up even if some slot then finds
        // no replacement.
        int current = GetDailyTaskRefreshCount();
        this.SetDailyTaskRefreshCount(current + 1);
        int randomValue;
        for (int i = 0; i < affectedIndex.Count; i++) {
            int flag = 1;
            int loopNumber = 0;
            // Unlike the initial roll, replacements have no reward-type filter and no completion
            // check. Each slot gets up to 100 draws, and a slot with no valid draw keeps its old
            // id.
            while (flag == 1 && loopNumber < 100) {
                loopNumber++;
                randomValue = UnityEngine.Random.Range(0, dailyTasks.Count);
                if (!idDaliyList.Contains(dailyTasks[randomValue].id)) {
                    bool isExitTaskType = false;
                    for (int k = 0; k < selectedTasktypes.Count; k++) {
                        if (dailyTasks[randomValue].taskTypeForDaliy == selectedTasktypes[k]) {
                            isExitTaskType = true;
                        }
                    }
                    if (isExitTaskType) continue;
                    // Writes into the same index, so slot order and the completed tasks' positions
                    // stay unchanged.
                    idDaliyList[affectedIndex[i]] = (dailyTasks[randomValue].id);
                    AddTaskIdList.Add(dailyTasks[randomValue].id);
                    selectedTasktypes.Add(dailyTasks[randomValue].taskTypeForDaliy);
                    flag--;
                }
            }
            if (loopNumber >= 100) {
                Debug.LogError("Loop >=  100 !!!!!");
            }
        }

        // Removes the outgoing tasks from currentActiveTasks and adds the new ones, which seeds or
        // recomputes their progress through ActualAddActiveTask. This happens before the new id
        // list is saved.
        this.ReduceUnactiveTask(ReduceTaskIdList);
        this.AddActiveTask(AddTaskIdList);

        string taskIDJson = JsonMapper.ToJson(idDaliyList);
        PlayerPrefs.SetString(DAILY_TASK_LIST_KEY, taskIDJson);
    }
    /// <summary>
    /// True when at least one of today's tasks is incomplete; false for an empty list.
    /// </summary>
    public bool GetCanRefreshDailyTasks() {
        IList<Task> taskList = new List<Task>();
        taskList = this.GetTodayDailyTasks();
        for (int i = 0; i < taskList.Count; i++) {
            bool result = this.GetTaskIsComplete(taskList[i].id);
            if (result == false) {
                return true;
            }
        }
        return false;
    }
    private String GetDailyTaskDate() {
        return PlayerPrefs.GetString(DAILY_TASK_DATE_KEY);
    }
    //当天初始化时刷新日常任务时间
    private void SetDailyTaskDate() {
        // Stores only the date part, which is midnight today, in the current culture's string
        // form; this matches the TryParse in GetTodayDailyTasks.
        PlayerPrefs.SetString(DAILY_TASK_DATE_KEY, DateTime.Now.Date.ToString());
    }
    //the daliy task id will add into this valuable.
    private IList<int> GetDailyTaskIDList() {
        // Parses the saved JSON array of ids into ints, keeping their order, which is the slot
        // order.
        string idList = PlayerPrefs.GetString(DAILY_TASK_LIST_KEY);
        JsonData jsonDatas = JsonMapper.ToObject(idList);
        IList<int> idListData = new List<int>();
        for (int i = 0; i < jsonDatas.Count; i++) {
            idListData.Add(int.Parse(jsonDatas[i].ToString()));
        }
        return idListData;
    }

    /// <summary>
    /// Saves only the ids, in list order, as a JSON array; RefreshDailyTasks treats that order as
    /// slot positions.
    /// </summary>
    private void SetDailyTaskIDList(IList<Task> tasks) {
        IList<int> idList = new List<int>();
        for (int i = 0; i < tasks.Count; i++) {
            idList.Add(tasks[i].id);
        }
        string taskIDJson = JsonMapper.ToJson(idList);
        PlayerPrefs.SetString(DAILY_TASK_LIST_KEY, taskIDJson);
    }
    //日常任务刷新次数
    public int GetDailyTaskRefreshCount() {
        // A missing count is stored as 0 before it is read.
        if (!PlayerPrefs.HasKey(DAILY_TASK_REFRESH_COUNT_KEY)) {
            PlayerPrefs.SetInt(DAILY_TASK_REFRESH_COUNT_KEY, 0);
        }
        return PlayerPrefs.GetInt(DAILY_TASK_REFRESH_COUNT_KEY);
    }

    /// <summary>
    /// Overwrites the count; callers pass the new total, not an increment.
    /// </summary>
    public void SetDailyTaskRefreshCount(int detal) {
        PlayerPrefs.SetInt(DAILY_TASK_REFRESH_COUNT_KEY, detal);
        
    }
    /// <summary>
    /// Stores one index per achievement group under ACHIEVEMENT_KEY plus the group number;
    /// GetAchievementTaskList uses it to index that group's list.
    /// </summary>
    public void SetAchievement(int key, int index) {
        PlayerPrefs.SetInt(ACHIEVEMENT_KEY + key, index);
        
    }
    /// <summary>
    /// Missing entries default to 0, which is the first task in the group.
    /// </summary>
    public int GetAchievement(int key) {
        if (!PlayerPrefs.HasKey(ACHIEVEMENT_KEY + key)) {
            this.SetAchievement(key, 0);
        }
        return PlayerPrefs.GetInt(ACHIEVEMENT_KEY + key);
    }
    /// <summary>
    /// Returns one task for each achievement group 1 to 4, taken at the group's stored index. An
    /// index at or past a group's count, or an empty group, throws ArgumentOutOfRangeException.
    /// </summary>
    public IList<Task> GetAchievementTaskList() {
        IList<Task> ret = new List<Task>();
        Debug.LogError("test==" + GetAchievement(1));
        Task t1 = achievementTasks1[GetAchievement(1)];
        Task t2 = achievementTasks2[GetAchievement(2)];
        Task t3 = achievementTasks3[GetAchievement(3)];
        Task t4 = achievementTasks4[GetAchievement(4)];
        ret.Add(t1);
        ret.Add(t2);
        ret.Add(t3);
        ret.Add(t4);

        return ret;
    }
    /// <summary>
    /// True if any of today's tasks is incomplete. This gives the same result as
    /// GetCanRefreshDailyTasks, but checks every task instead of stopping early.
    /// </summary>
    public bool GetDailyTaskTipMessage() {
        bool flag = false;
        IList<Task> taskList = this.GetTodayDailyTasks();
        for (int i = 0; i < taskList.Count; i++) {
            if (!this.GetTaskIsComplete(taskList[i].id)) {
                flag = true;
            }
        }
        return flag;
    }
    //get tasks by badge tier
    public IList<Task> GetBadgeTasks(int badgeLevel) {
        // Badge tasks are taken by their position in the table. Level 0 uses entry 0, level 1
        // entries 1 and 2, level 2 entries 3 to 5, level 3 entries 6 to 8, and level 4 entries 9
        // to 11. At least twelve badge rows are therefore needed; any other level logs an error
        // and returns an empty list.
        IList<Task> taskList = new List<Task>();
        if (badgeLevel == 0) {
            taskList.Add(allTasks[badgeTasks[0].id]);
        }
        else if (badgeLevel == 1) {
            taskList.Add(allTasks[badgeTasks[1].id]);
            taskList.Add(allTasks[badgeTasks[2].id]);
        }
        else if (badgeLevel == 2) {
            taskList.Add(allTasks[badgeTasks[3].id]);
            taskList.Add(allTasks[badgeTasks[4].id]);
            taskList.Add(allTasks[badgeTasks[5].id]);
        }
        else if (badgeLevel == 3) {
            taskList.Add(allTasks[badgeTasks[6].id]);
            taskList.Add(allTasks[badgeTasks[7].id]);
            taskList.Add(allTasks[badgeTasks[8].id]);
        }
        else if (badgeLevel == 4) {
            taskList.Add(allTasks[badgeTasks[9].id]);
            taskList.Add(allTasks[badgeTasks[10].id]);
            taskList.Add(allTasks[badgeTasks[11].id]);
        }
        else {
            Debug.LogError("Level out of range");
        }
        return taskList;
    }
    //Get Main Task
    public Task GetMainTasks() {
        // The stored step indexes mainTasks in table order; a step at or past the count throws.
        int mainTaskStep = GetMainTasksStep();
        return mainTasks[mainTaskStep];
    }
    //get current Main task step
    public int GetMainTasksStep() {
        // A missing step is stored as 0 first.
        if (!PlayerPrefs.HasKey(MAIN_TASK_STEP_KEY)) {
            PlayerPrefs.SetInt(MAIN_TASK_STEP_KEY, 0);
        }
        return PlayerPrefs.GetInt(MAIN_TASK_STEP_KEY);
    }
    /// <summary>
    /// step by step complete main task
    /// </summary>
    /// <param name="detal">Detal.</param>
    public void SetMainTasksStep(int detal) {

        // The new step is stored as given, with no range check against mainTasks.
        PlayerPrefs.SetInt(MAIN_TASK_STEP_KEY, detal);
        
    }
    /// <summary>
    /// Builds the current active tasks.
    /// </summary>
    public void BuildCurrentActiveTasks() {
        Debug.Log("build current active tasks!");
        // Starts from an empty map each time, so any event milestone or skill tasks added earlier
        // are dropped. Only incomplete daily tasks and incomplete achievement tasks are added
        // back.
        currentActiveTasks = new Dictionary<string, IList<Task>>();
        // This local shadows the dailyTasks field. It holds only today's rolled tasks, which may
        // be rolled now if the day has changed.
        IList<Task> dailyTasks = GetTodayDailyTasks();
        for (int i = 0; i < dailyTasks.Count; i++) {
            if (!GetTaskIsComplete(dailyTasks[i].id)) {
                ActualAddActiveTask(allTasks[dailyTasks[i].id]);
            }
        }
        AddAchievementTask();
    }
/// <summary>
/// Adds the event milestone task.
/// </summary>
/// <param name="addTask">Add task.</param>
public void AddEventMilestoneTask(Task addTask) {
        // The caller supplies the Task object itself rather than an id, so it need not be in
        // allTasks; it goes through the same progress seeding as table tasks.
        ActualAddActiveTask(addTask);
    }
/// <summary>
/// Adds every incomplete task of each achievement group, not only the one at the group's stored
/// index.
/// </summary>
public void AddAchievementTask() {
    Debug.LogError("come here");
    for (int i = 0; i < achievementTasks1.Count; i++) {
        if (!GetTaskIsComplete(achievementTasks1[i].id)) {
            ActualAddActiveTask(achievementTasks1[i]);
        }
    }
    for (int i = 0; i < achievementTasks2.Count; i++) {
        if (!GetTaskIsComplete(achievementTasks2[i].id)) {
            ActualAddActiveTask(achievementTasks2[i]);
        }
    }
    for (int i = 0; i < achievementTasks3.Count; i++) {
        if (!GetTaskIsComplete(achievementTasks3[i].id)) {
            ActualAddActiveTask(achievementTasks3[i]);
        }
    }
    for (int i = 0; i < achievementTasks4.Count; i++) {
        if (!GetTaskIsComplete(achievementTasks4[i].id)) {
            ActualAddActiveTask(achievementTasks4[i]);
        }
    }

}

    /// <summary>
    /// Reds the event milestone task.
    /// </summary>
    public void ReduceEventMilestoneTask() {
        // Matching tasks are gathered first and removed afterwards, because removing from a list
        // while foreach walks it throws InvalidOperationException. Removing from the value lists
        // does not change the key collection being enumerated.
        foreach (string key in currentActiveTasks.Keys) {
            List<Task> temp = new List<Task>();
            foreach (var task in currentActiveTasks[key]) {
                if (task.taskType == TaskType.EVENT_MILESTONE_TASK) {
                    temp.Add(task);
                }
            }
            foreach (var ttt in temp) {
                currentActiveTasks[key].Remove(ttt);
            }
        }
    }
    /// <summary>
    /// These seven target types hold a level or state read from other services rather than a
    /// running total. ActualAddActiveTask recomputes them, and OnKPIChanged compares the amount
    /// alone for all of them except TARGET_TYPE_COMPLETE_TASK.
    /// </summary>
    private bool IsOwningTask(Task task) {
        return task.targetType == TARGET_TYPE_CARD_UPGREDE ||
            task.targetType == TARGET_TYPE_COMPLETE_TASK ||
            task.targetType == TARGET_TYPE_GET_BADGE ||
            task.targetType == TARGET_TYPE_CARD_EVOLUTION ||
            task.targetType == TARGET_TYPE_PROP_UPGRADE ||
            task.targetType == TARGET_TYPE_TAIL_UPGRADE ||
            task.targetType == TARGET_TYPE_PET_UPGRADE;
    }
    /// <summary>
    /// Adds a task to the active group for its target type. For state-based tasks it first computes
    /// progress from current game data; when that reaches targetCount, it stores targetCount and
    /// marks the task complete. For example, pet levels 3 and 7 with targetCount 5 store 5 and
    /// complete. A completed task is still added. Duplicates are not checked, so adding the same
    /// task twice makes OnKPIChanged handle it twice.
    /// </summary>
    private void ActualAddActiveTask(Task task) {
        // if it is a task that is from persisitent  data and current value should be been calculated from last time record. such as card_upgrade
        // must do this job here.
        if (this.IsOwningTask(task)) {
            int tempValue = 0;

            if (task.targetType == TARGET_TYPE_CARD_UPGREDE) {
                if (task.characters.Count > 0)
                    tempValue = ServiceFactory.SharedFactory.GetCardService().GetLargestCharacterLevel(1); //card
                else
                    tempValue = ServiceFactory.SharedFactory.GetCardService().GetLargestCharacterLevel(-1); // all
                this.SetTaskProgressCurrentCount(task.id, tempValue);
            }
            else if (task.targetType == TARGET_TYPE_CARD_EVOLUTION) {
                tempValue = ServiceFactory.SharedFactory.GetCardService().GetLargestCardStar();
                this.SetTaskProgressCurrentCount(task.id, tempValue);
            }
            else if (task.targetType == TARGET_TYPE_PROP_UPGRADE) {
                IList<ToolInGame> toolInGames = ServiceFactory.SharedFactory.GetToolService().GetAllToolsData();
                foreach (ToolInGame tool in toolInGames) {
                    // Stores the highest tool level plus one across all tools; with no tools the
                    // value stays 0.
                    if ((ServiceFactory.SharedFactory.GetToolService().GetToolLevel(tool.toolType) + 1) > tempValue) {
                        tempValue = ServiceFactory.SharedFactory.GetToolService().GetToolLevel(tool.toolType) + 1;
                    }
                }
                this.SetTaskProgressCurrentCount(task.id, tempValue);
            }
            else
            if (task.targetType == TARGET_TYPE_COMPLETE_TASK) {
                // Only these three ids are computed: the value becomes 1 when every one of today's
                // daily tasks has progress at least equal to its target and its reward claimed.
                // For this type and for badges, progress is not written unless it reaches
                // targetCount below.
                if (task.id == 2015 || task.id == 2163 || task.id == 2132) {
                    bool flag = true;
                    IList<Task> dailyTasks = GetTodayDailyTasks();
                    foreach (Task t in dailyTasks) {
                        if (t.targetCount > GetTaskProgressCurrentCount(t.id)) {
                            flag = false;
                        }
                        if (!GetTaskIsGetReward(t.id)) {
                            flag = false;
                        }
                    }
                    if (flag) {
                        tempValue = 1;
                    }
                }
            }
            else if (task.targetType == TARGET_TYPE_TAIL_UPGRADE) {
                // Takes the highest level across all tails, and the pet branch below does the same
                // for pets; an empty collection leaves the value 0.
                IList<Tail> tails = ServiceFactory.SharedFactory.GetTailService().GetAllTails();
                foreach (Tail tail in tails) {
                    if (ServiceFactory.SharedFactory.GetTailService().GetTail(tail.id).level > tempValue) {
                        tempValue = ServiceFactory.SharedFactory.GetTailService().GetTail(tail.id).level;
                    }
                }
                this.SetTaskProgressCurrentCount(task.id, tempValue);
            }
            else
            if (task.targetType == TARGET_TYPE_PET_UPGRADE) {
                IList<Pet> pets = ServiceFactory.SharedFactory.GetPetDataService().GetAllPets();
                foreach (Pet pet in pets) {
                    if (ServiceFactory.SharedFactory.GetPetDataService().GetPet(pet.id).level > tempValue) {
                        tempValue = ServiceFactory.SharedFactory.GetPetDataService().GetPet(pet.id).level;
                    }
                }
                this.SetTaskProgressCurrentCount(task.id, tempValue);
            }
            else if (TARGET_TYPE_GET_BADGE == task.targetType) {
                // Each listed id completes once the badge level reaches its threshold: 2019 needs
                // 2, 2025 needs 3, 2029 needs 4 and 2035 needs 5. Other badge ids stay at 0.
                int badgeLevel = ServiceFactory.SharedFactory.GetBadgeService().GetBadgeLevel();
                Debug.LogError("level" + badgeLevel);
                if (task.id == 2019 && badgeLevel >= 2) {
                    tempValue = 1;
                }
                else if (task.id == 2025 && badgeLevel >= 3) {
                    tempValue = 1;
                }
                else if (task.id == 2029 && badgeLevel >= 4) {
                    tempValue = 1;
                }
                else if (task.id == 2035 && badgeLevel >= 5) {
                    tempValue = 1;
                }
            }

            // Clamps stored progress to targetCount so it never exceeds the goal.
            if (tempValue >= task.targetCount) {
                this.SetTaskProgressCurrentCount(task.id, task.targetCount);
                this.SetTaskIsComplete(task.id, true);
            }
        }
        else // 不是card不是道具 ，累加型数据(不包括跳跃哦)
        {
            // Cumulative tasks keep whatever count is stored; only a missing key is created at 0,
            // so re-adding a task does not lose its progress.
            string key = TASK_PROGRESS_KEY + task.id;
            if (!PlayerPrefs.HasKey(key))
            {
                this.SetTaskProgressCurrentCount(task.id, 0);
            }
        }

        // Groups are created on demand, keyed by the target type string from column 8.
        if (!currentActiveTasks.ContainsKey(task.targetType)) {
            currentActiveTasks.Add(task.targetType, new List<Task>());
        }

        currentActiveTasks[task.targetType].Add(task);
    }

    private void ActualReduceUnactiveTask(Task reduceTask) {
        // Throws KeyNotFoundException if no group exists for the type, and removes only the first
        // matching entry.
        currentActiveTasks[reduceTask.targetType].Remove(reduceTask);
    }
    /// <summary>
    /// add sense of already exit list
    /// </summary>
    /// <param name="AddTasksIdList">Add tasks identifier list.</param>
    public void AddActiveTask(IList<int> AddTasksIdList) {
        // Each id must be in allTasks, or the lookup throws before anything is added for that id.
        for (int i = 0; i < AddTasksIdList.Count; i++) {
            Task task = allTasks[AddTasksIdList[i]];
            ActualAddActiveTask(task);
        }
    }

    /// <summary>
    /// Adds the skill active task.
    /// </summary>
    /// <param name="skilltasksid">Skilltasksid.</param>
    public void AddSkillActiveTask(List<int> skilltasksid) {
        // Drops every active skill task before adding the given ones, so only the latest skill set
        // stays active. The inner loop walks backwards so that removals do not shift entries not
        // yet visited.
        foreach (string key in currentActiveTasks.Keys) {
            for (int i = currentActiveTasks[key].Count - 1; i >= 0; i--) {
                if (currentActiveTasks[key][i].taskType == TaskType.SKILL_TASK) {
                    ActualReduceUnactiveTask(currentActiveTasks[key][i]);
                }
            }
        }
        AddActiveTask(skilltasksid);
    }
    public void RemoveSkillTaskWithId(int taskid) {
        // Removes the first active task with this id from any group, whatever its task type, and
        // then stops.
        foreach (string key in currentActiveTasks.Keys) {
            for (int i = currentActiveTasks[key].Count - 1; i >= 0; i--) {
                if (currentActiveTasks[key][i].id == taskid) {
                    ActualReduceUnactiveTask(currentActiveTasks[key][i]);
                    return;
                }
            }
        }
    }

    public void ReduceUnactiveTask(IList<int> ReduceTasksIdList) {
        for (int i = 0; i < ReduceTasksIdList.Count; i++) {
            // An unknown id throws in these lookups. A type with no group is logged and skipped,
            // and only the first task with the id in its group is removed.
            Debug.Log("noterror" + allTasks[ReduceTasksIdList[i]].targetType + " " + ReduceTasksIdList[i]);
            IList<Task> tasks = null;
            currentActiveTasks.TryGetValue(allTasks[ReduceTasksIdList[i]].targetType, out tasks);

            //编辑器加载时，currentActiveTasks是空的，要报错
            if (tasks == null) {
                Debug.LogError("<color=green>Current ACTIVE TASK doesn't have reduced task!!!!!!!!:</color>");
                continue;
            }
            for (int j = 0; j < tasks.Count; j++) {
                if (tasks[j].id == ReduceTasksIdList[i]) {
                    ActualReduceUnactiveTask(tasks[j]);
                    break;
                }
            }
        }
    }
    public void ResetDisposableTasks() {
        // Zeroes the progress of every active, incomplete task flagged disposable in column 7;
        // completed ones keep their stored progress.
        foreach (KeyValuePair<string, IList<Task>> pair in currentActiveTasks) {
            foreach (Task task in pair.Value) {
                if (task.isDisposable && !this.GetTaskIsComplete(task.id)) {
                    this.SetTaskProgressCurrentCount(task.id, 0);
                }
            }
        }
    }
    //每局游戏开始时调用
    public void ResetOneTimeConditionTask() {
        // Only these three ids are reset, and only while they are in the active set.
        foreach (KeyValuePair<string, IList<Task>> pair in currentActiveTasks) {
            foreach (Task task in pair.Value) {
                if (task.id == 1008 || task.id == 1009 || task.id == 1012) {
                    this.SetTaskProgressCurrentCount(task.id, 0);
                }
            }
        }
    }
    #region KPI 
    /// <summary>
    /// call  when detect a event
    /// </summary>
    /// <param name="targetType">Target type.</param>
    /// <param name="amount">Amount.</param>
    public void OnKPIChanged(string targetType, int amount) {
        // Applies one event's amount to every task listening on targetType. A task takes part only
        // if it is incomplete or is a skill task, every character it lists is in the current
        // lineup, and its mode mask shares a bit with the current game mode. Most types add the
        // amount to stored progress. Level-like types and rank compare the amount alone, and
        // several ids are skipped unless a game state holds.
        if (!currentActiveTasks.ContainsKey(targetType))
            return;
        if (targetType == TARGET_TYPE_JIELI) {
            Debug.LogError(targetType.ToString());
        }
        // Mode check example: current mode 2 against targetMode 3 gives 2 & 3 = 2, so the task
        // counts; against targetMode 1 it gives 0, and the task is skipped.
        int modes = ServiceFactory.SharedFactory.GetGameModeService().GetCurrentGameMode();
        // Lineup entries of -1 are empty slots and are left out of the card list built below.
        int[] lines = ServiceFactory.SharedFactory.GetLineUpService().GetLineUp();

        IList<Task> tempList = currentActiveTasks[targetType];

        for (int i = 0; i < tempList.Count; ++i) {
            // Skill tasks are processed even when complete. Once complete, their stored progress
            // equals targetCount, so for accumulating types any later amount of zero or more
            // completes them again and fires the skill again.
            if (!GetTaskIsComplete(tempList[i].id) || tempList[i].taskType == TaskType.SKILL_TASK) {
                bool isCharsMatched = true;
                IList<Card> cards = new List<Card>();
                for (int j = 0; j < lines.Length; j++) {
                    if (lines[j] != -1) {
                        Card card = ServiceFactory.SharedFactory.GetCardService().GetCard(lines[j]);
                        cards.Add(card);
                    }
                }



                // Each listed character must appear among the lineup cards, and an empty set
                // matches any lineup. For card upgrade and evolution, the default card's character
                // also counts as present.
                foreach (int characterId in tempList[i].characters) {
                    Debug.Log(characterId + "wocanimei");
                    bool isCharactorCompared = false;
                    for (int j = 0; j < cards.Count; j++) {
                        Debug.Log(cards[j].characterId + "miao111111");
                        if (cards[j].characterId == characterId) {
                            isCharactorCompared = true;
                            break;
                        }
                    }
                    if (targetType == TARGET_TYPE_CARD_UPGREDE || targetType == TARGET_TYPE_CARD_EVOLUTION) {
                        if (ServiceFactory.SharedFactory.GetCardService().GetDefaultCard().characterId == characterId) {
                            isCharactorCompared = true;
                        }
                    }
                    if (!isCharactorCompared) {
                        isCharsMatched = false;
						Debug.Log(isCharsMatched);
                        break;
                    }

                }
                if (isCharsMatched &&
                    (modes & tempList[i].targetMode) > 0) {
                    int currentValue = GetTaskProgressCurrentCount(tempList[i].id);
                    // Default accumulating rule: with stored progress 7, amount 3 and targetCount
                    // 10, 3 + 7 = 10 completes the task; with targetCount 12, progress becomes 10
                    // below.
                    bool isTaskCompelte = ((amount + currentValue) >= tempList[i].targetCount);
                    // Only the first matching branch of this chain applies, so an id listed in a
                    // later branch is checked there only if no earlier branch matched it. For
                    // these ids, the event is ignored while a DoubleCoinManager component exists
                    // with a negative duration; with no component, the event is counted.
                    if (tempList[i].id == 3107 || tempList[i].id == 3064 || tempList[i].id == 3108 || tempList[i].id == 1007 || tempList[i].id == 2129 || tempList[i].id == 3019 || tempList[i].id == 3020 || tempList[i].id == 3066 || tempList[i].id == 3065 || tempList[i].id == 3109) {
                        //需要判断是不是doublecoin状态
                        DoubleCoinManager isDoublePropActive = Player.sharedPlayer().GetComponent<DoubleCoinManager>();
                        if (isDoublePropActive != null)
                        {
                            if (Player.sharedPlayer().GetComponent<DoubleCoinManager>().GetDuration() < 0)
                            {
                                continue;
                            }
                        }
                        
                    }
                    else if (tempList[i].targetType == TARGET_TYPE_CARD_UPGREDE || tempList[i].targetType == TARGET_TYPE_CARD_EVOLUTION || tempList[i].targetType == TARGET_TYPE_PROP_UPGRADE || tempList[i].targetType == TARGET_TYPE_TAIL_UPGRADE || tempList[i].targetType == TARGET_TYPE_SCORE || TARGET_TYPE_SCORE_ADDITION == tempList[i].targetType || TARGET_TYPE_PET_UPGRADE == tempList[i].targetType || TARGET_TYPE_GET_BADGE == tempList[i].targetType) //非累加型的话都是进行获取最大值
                     {
                        isTaskCompelte = (amount >= tempList[i].targetCount);
                        currentValue = 0; // the value itself is stored, and amount stays as is for the next task
                    }
                    else if (tempList[i].targetType == TARGET_TYPE_GET_RANK) {
                        // Rank uses the reverse test: targetCount 3 completes with rank 1 to 3,
                        // while rank 4 does not, and its progress is then set to 0 below.
                        isTaskCompelte = amount <= tempList[i].targetCount; // rank 1! 
                    }
                    else if (tempList[i].id == 1008 || tempList[i].id == 1009 || tempList[i].id == 1012 || tempList[i].id == 2035 || tempList[i].id == 3010 || tempList[i].id == 3009 || tempList[i].id == 3057 || tempList[i].id == 3058 || tempList[i].id == 3101 || tempList[i].id == 3102) {
                        //需要判断是在飞行状态时吃的金币
                        if (!Player.sharedPlayer().isFlight)
                        {
                            continue;
                        }
                    }
                    else if (tempList[i].id == 1013 || tempList[i].id == 3027 || tempList[i].id == 3028 || tempList[i].id == 3071 || tempList[i].id == 3072 || tempList[i].id == 3114 || tempList[i].id == 3113 || tempList[i].id == 3070) {
                        //需要判断是在磁铁状态时吃的金币
                        if (Player.sharedPlayer().GetComponent<MagnetManager>().GetDuration() < 0)
                        {
                            continue;
                        }
                    }
                    else if (tempList[i].id == 1011) {
                        //飞行时吃的金币
                        if (!Player.sharedPlayer().isFlight)
                        {
                            continue;
                        }
                    }
                    else if (tempList[i].targetType == TARGET_TYPE_STAR_GAME_CLASSIC) {
                        // Each id below adds a condition before counting. 2007 needs team number
                        // 2. 2021 and 2124 need the last underway event to have eventType 0, and
                        // 2031 needs eventType 1. The pet ids need a pet in use, and 2029 accepts
                        // eventType 0, 1 or 2. Other classic-mode ids count with no extra check.
                        if (tempList[i].id == 2007) {
                            if (ServiceFactory.SharedFactory.GetLineUpService().GetTeamNumber() != 2) {
                                continue;
                            }
                        }
                        else if (tempList[i].id == 2021 || tempList[i].id == 2124) {
                            if (ServiceFactory.SharedFactory.GetEventLocalService().GetAssignEventInfo(ServiceFactory.SharedFactory.GetEventLocalService().ReadLastUnderwayEventId()).eventType != 0) {
                                continue;
                            }
                        }
                        else if (tempList[i].id == 2026 || tempList[i].id == 2160 || tempList[i].id == 3037 || tempList[i].id == 3080 || tempList[i].id == 3121) {
                            if (ServiceFactory.SharedFactory.GetPetDataService().GetUsedPet() == null) {
                                continue;
                            }
                        }
                        else if (tempList[i].id == 2031) {
                            if (ServiceFactory.SharedFactory.GetEventLocalService().GetAssignEventInfo(ServiceFactory.SharedFactory.GetEventLocalService().ReadLastUnderwayEventId()).eventType != 1) {
                                continue;
                            }
                        }
                        else if (tempList[i].id == 2029) {
                            // Inside a switch, continue applies to the enclosing for loop, so any
                            // other eventType skips this task; break only leaves the switch.
                            switch (ServiceFactory.SharedFactory.GetEventLocalService().GetAssignEventInfo(ServiceFactory.SharedFactory.GetEventLocalService().ReadLastUnderwayEventId()).eventType) {
                            case 0:
                                break;
                            case 1:
                                break;
                            case 2:
                                break;
                            default:
                                continue;
                            }
                        }
                    }

                    // Completion stores targetCount rather than the sum; for example, progress 8
                    // plus amount 5 against a target of 10 stores 10.
                    if (isTaskCompelte) {
                        this.SetTaskProgressCurrentCount(tempList[i].id, tempList[i].targetCount);
                        this.SetTaskIsComplete(tempList[i].id, true);
                        if (tempList[i].taskType == TaskType.SKILL_TASK) {
                            ServiceFactory.SharedFactory.GetSkillService().FireSkillWithTaskID(tempList[i].id);
                        }
                        if (tempList[i].taskType == TaskType.BADGE_TASK) {
                            // For a badge task, this tweens the player's clockScale to 0 over one
                            // second, posts the in-game challenge page notification, records the
                            // badge task as done and fires its skill. If the guide index is 10 or
                            // 11, it is set to 10 with step 9.
                            HOTween.To(Player.sharedPlayer(), 1f, new TweenParms().Prop("clockScale", 0));
                            NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_CHALLENGE_PAGE_SHOW);
                            ServiceFactory.SharedFactory.GetBadgeService().SetCompleteBadgeTask(true);
                            ServiceFactory.SharedFactory.GetSkillService().FireSkillWithTaskID(tempList[i].id);
                            if (ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == 10 || ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == 11) {
                                ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(10);
                                ServiceFactory.SharedFactory.GetGuideService().SetGuideStep(9);
                            }
                        }
                        if(tempList[i].taskType == TaskType.DAILY_TASK){
						}
                    }
                    else {
                        // When not complete, rank tasks are reset to 0 and all other tasks store
                        // amount plus currentValue.
                        if (tempList[i].targetType == TARGET_TYPE_GET_RANK) {
                            this.SetTaskProgressCurrentCount(tempList[i].id, 0);

                        }
                        else
                            this.SetTaskProgressCurrentCount(tempList[i].id, amount + currentValue); // add 卷金币 或 分数
                    }

                }
            }
        }
    }


    #endregion // KPI Ended.
}
